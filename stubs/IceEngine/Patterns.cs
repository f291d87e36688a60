// Stand-in for the IceEngine framework's notification pattern: a Facade delivers numbered
// notifications to the mediators registered for them. Mediators live with the scene that
// registered them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IceEngine.Interfaces
{
    public interface INotification
    {
        int Name { get; }
        object Body { get; }
    }

    public interface INotifier
    {
        void SendNotification(int name, object body = null);
    }
}

namespace IceEngine.Patterns
{
    using IceEngine.Interfaces;

    class Notification : INotification
    {
        public int Name { get; set; }
        public object Body { get; set; }
    }

    public class Mediator
    {
        internal IList<int> interests;
        internal int scene;

        public string MediatorName { get { return GetType().Name; } }
        public virtual void OnRegister() { }
        public virtual IList<int> ListNotificationInterests() { return new List<int>(); }
        public virtual void HandleNotification(INotification notification) { }
    }

    public class Facade : INotifier
    {
        public static readonly Facade Instance = new Facade();
        readonly List<Mediator> mediators = new List<Mediator>();

        /// <summary>Adds the mediator with its interests, then calls OnRegister.</summary>
        public void RegisterMediator(Mediator mediator)
        {
            mediator.interests = mediator.ListNotificationInterests();
            mediator.scene = Engine.sceneSerial;
            mediators.Add(mediator);
            mediator.OnRegister();
        }

        public void RemoveMediator(string name) { mediators.RemoveAll(m => m.MediatorName == name); }

        public void SendNotification(int name, object body = null)
        {
            mediators.RemoveAll(m => m.scene != Engine.sceneSerial);
            foreach (var m in mediators.ToList())
                if (mediators.Contains(m) && m.interests.Contains(name))
                    m.HandleNotification(new Notification { Name = name, Body = body });
        }
    }
}

namespace IceEngine.Core
{
    public static class IceEngineCore
    {
        /// <summary>Runs the behaviour's Awake now if it has not run.</summary>
        public static void InitBehaviour(MonoBehaviour behaviour) { Engine.Awaken(behaviour); }
    }
}

namespace IceEngine.Utils
{
    public static class AsyncUtil
    {
        public static AsyncOperation async;
        public static void AsyncLoadLevel(string level) { async = Application.LoadLevelAsync(level); }
    }

    public static class TimeUtil
    {
        /// <summary>Minutes, seconds and hundredths, e.g. 83450 gives "01:23.45".</summary>
        public static string FormatMilliSecondsToString(int ms)
        {
            return string.Format("{0:00}:{1:00}.{2:00}", ms / 60000, ms / 1000 % 60, ms / 10 % 100);
        }
    }
}

namespace IceEngine.Framework
{
    public static class SafeObjPool<T> where T : Object
    {
        public static readonly List<T> idle = new List<T>();

        /// <summary>Destroys the idle pooled objects.</summary>
        public static void GC()
        {
            foreach (var o in idle) Object.Destroy(o);
            idle.Clear();
        }
    }
}

namespace IceEngine.Extensions
{
    public static class TransformExtensions
    {
        public static void RotateAroundLocal(this Transform t, Vector3 axis, float angle) { t.localEulerAngles += axis * angle; }
    }
}
