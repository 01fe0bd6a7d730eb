// Stand-in for the Anti-Cheat Toolkit plug-in: holds the plain string value, with no encoding.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredString
    {
        [SerializeField] private string value;

        public static implicit operator ObscuredString(string plain)
        {
            return new ObscuredString { value = plain };
        }

        public static implicit operator string(ObscuredString obscured)
        {
            return obscured.value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
