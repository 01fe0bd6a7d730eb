// Stand-in for the Anti-Cheat Toolkit plug-in: holds the plain float value, with no encoding.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField] private float value;

        public static implicit operator ObscuredFloat(float plain)
        {
            return new ObscuredFloat { value = plain };
        }

        public static implicit operator float(ObscuredFloat obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
