using System;
using System.Collections.Generic;
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
    // Base of the mediators that join a view to the Facade; each mediator class gets its own name (a number, stable within a run).
    public class Mediator : IMediator
    {
        static readonly List<Type> classes = new List<Type>();

        public virtual int MediatorName
        {
            get
            {
                if (!classes.Contains(GetType())) classes.Add(GetType());
                return classes.IndexOf(GetType()) + 1;
            }
        }

        public object ViewComponent { get; set; }

        public virtual IList<int> ListNotificationInterests() { return new List<int>(); }
        public virtual void HandleNotification(INotification notification) { }
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }
}
