using System;
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
    // A message sent through the Facade: an int name, an optional body, type and callback.
    public class Notification : INotification
    {
        public Notification(int name, object body = null, string type = null, Action action = null)
        {
            Name = name;
            Body = body;
            Type = type;
            Action = action;
        }

        public int Name { get; private set; }
        public object Body { get; set; }
        public string Type { get; set; }
        public Action Action { get; set; }

        public override string ToString() { return "Notification " + Name + " " + Body + " " + Type; }
    }
}
