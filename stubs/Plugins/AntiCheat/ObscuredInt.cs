// Stand-in for the Anti-Cheat Toolkit plug-in: holds the plain int value, with no encoding.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] private int value;

        public static implicit operator ObscuredInt(int plain)
        {
            return new ObscuredInt { value = plain };
        }

        public static implicit operator int(ObscuredInt obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
