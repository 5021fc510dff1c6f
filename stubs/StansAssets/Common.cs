// Stand-in for Stan's Assets' shared SA.Common: the Singleton<T> component base and the Result/Error models the
// plugin callbacks hand over.
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>
    /// Component reached through Instance, which creates it on a GameObject of its own the first time (and again
    /// after it is destroyed); the object survives scene loads.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    go.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    /// <summary>
    /// Why a plugin call failed.
    /// </summary>
    public class Error
    {
        public Error(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public int Code { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>
    /// Outcome of a plugin call: succeeded unless it carries an Error.
    /// </summary>
    public class Result
    {
        public Result(Error error = null)
        {
            Error = error;
        }

        public Error Error { get; private set; }

        public bool IsSucceeded
        {
            get { return Error == null; }
        }
    }
}
