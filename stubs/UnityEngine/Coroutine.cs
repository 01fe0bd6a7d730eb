// Stand-in for the Unity engine's coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waitingOn;
        private int _waitFrame;
        private float _waitUntil;
        internal string methodName;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            _owner.coroutines.Remove(this);
        }

        /// <summary>
        /// True when what the coroutine waits on lets it go on in this phase of the frame.
        /// </summary>
        internal bool IsReady(bool endOfFrame)
        {
            if (_waitingOn is WaitForEndOfFrame)
            {
                return endOfFrame && EngineHost.frameCount >= _waitFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (_waitingOn is WaitForSeconds)
            {
                return Time.time >= _waitUntil;
            }
            if (_waitingOn is Coroutine)
            {
                return ((Coroutine)_waitingOn).done;
            }
            if (_waitingOn is WWW)
            {
                return ((WWW)_waitingOn).isDone;
            }
            return EngineHost.frameCount > _waitFrame;
        }

        internal void Step()
        {
            while (!done)
            {
                bool moved;
                var top = _stack.Peek();
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception)
                {
                    // Stops, then rethrows to whoever stepped it; Unity logs a coroutine's
                    // exception instead.
                    Stop();
                    throw;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Stop();
                    }
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    _stack.Push((IEnumerator)top.Current);
                    continue;
                }
                _waitingOn = top.Current;
                _waitFrame = EngineHost.frameCount;
                if (_waitingOn is WaitForEndOfFrame && !EngineHost.inUpdate)
                {
                    _waitFrame++;
                }
                if (_waitingOn is WaitForSeconds)
                {
                    _waitUntil = Time.time + ((WaitForSeconds)_waitingOn).seconds;
                }
                return;
            }
        }
    }
}
