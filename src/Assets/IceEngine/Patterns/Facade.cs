/*
 * Keeps one shared registry that joins proxies, commands and mediators by int names. A
 * notification first runs the command registered for its name, on a fresh instance, and then
 * reaches each mediator that listed that name among its interests, in registration order.
 * Registering under a taken name removes the old entry first, so its OnRemove runs before the
 * newcomer's OnRegister.
 */
using System;
using System.Collections.Generic;
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
    // The single entry of IceEngine's PureMVC-like framework: proxies, commands and mediators joined by int notification names.
    public class Facade : IFacade
    {
        static readonly Facade instance = new Facade();
        public static Facade Instance { get { return instance; } }

        readonly Dictionary<int, IProxy> proxies = new Dictionary<int, IProxy>();
        readonly Dictionary<int, Type> commands = new Dictionary<int, Type>();
        readonly Dictionary<int, IMediator> mediators = new Dictionary<int, IMediator>();
        readonly Dictionary<int, List<IMediator>> interests = new Dictionary<int, List<IMediator>>();

        /// <summary>
        /// Protected, so only the static instance or a subclass creates a Facade.
        /// </summary>
        protected Facade() { }

        public void RegisterProxy(IProxy proxy)
        {
            // Re-registering the same proxy also runs its OnRemove and then its OnRegister.
            RemoveProxy(proxy.ProxyName);
            proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public IProxy RetrieveProxy(int proxyName)
        {
            IProxy proxy;
            return proxies.TryGetValue(proxyName, out proxy) ? proxy : null;
        }

        public IProxy RemoveProxy(int proxyName)
        {
            IProxy proxy = RetrieveProxy(proxyName);
            // OnRemove runs only when a proxy was stored under that name; the result is null
            // otherwise.
            if (proxy != null && proxies.Remove(proxyName)) proxy.OnRemove();
            return proxy;
        }

        public bool HasProxy(int proxyName) { return proxies.ContainsKey(proxyName); }

        // A new instance of commandType executes each notification of that name.
        public void RegisterCommand(int notificationName, Type commandType)
        {
            // A type that is not an ICommand is rejected at registration rather than at dispatch;
            // a later registration for the same name replaces the earlier one.
            if (!typeof(ICommand).IsAssignableFrom(commandType))
                throw new ArgumentException(commandType + " does not implement ICommand");
            commands[notificationName] = commandType;
        }

        public void RemoveCommand(int notificationName) { commands.Remove(notificationName); }

        public bool HasCommand(int notificationName) { return commands.ContainsKey(notificationName); }

        // Replaces a mediator registered under the same name.
        public void RegisterMediator(IMediator mediator)
        {
            RemoveMediator(mediator.MediatorName);
            mediators[mediator.MediatorName] = mediator;
            // A null interest list counts as empty, and a name listed twice adds the mediator
            // once.
            foreach (int name in mediator.ListNotificationInterests() ?? new int[0])
            {
                List<IMediator> observers;
                if (!interests.TryGetValue(name, out observers)) interests[name] = observers = new List<IMediator>();
                if (!observers.Contains(mediator)) observers.Add(mediator);
            }
            mediator.OnRegister();
        }

        public IMediator RetrieveMediator(int mediatorName)
        {
            IMediator mediator;
            return mediators.TryGetValue(mediatorName, out mediator) ? mediator : null;
        }

        public IMediator RemoveMediator(int mediatorName)
        {
            IMediator mediator = RetrieveMediator(mediatorName);
            if (mediator == null) return null;
            mediators.Remove(mediatorName);
            // Takes the mediator out of every interest list; lists left empty stay in the
            // dictionary.
            foreach (List<IMediator> observers in interests.Values) observers.Remove(mediator);
            mediator.OnRemove();
            return mediator;
        }

        public bool HasMediator(int mediatorName) { return mediators.ContainsKey(mediatorName); }

        public void NotifyObservers(INotification note)
        {
            Type commandType;
            // Activator.CreateInstance needs a public parameterless constructor, and the command
            // runs before any mediator sees the note.
            if (commands.TryGetValue(note.Name, out commandType))
                ((ICommand)Activator.CreateInstance(commandType)).Execute(note);
            List<IMediator> observers;
            if (!interests.TryGetValue(note.Name, out observers)) return;
            // Iterates a copy, so handlers may register or remove mediators without breaking the
            // loop; mediators added meanwhile wait for the next notification.
            foreach (IMediator mediator in observers.ToArray())
            {
                // Skips a mediator removed (or replaced) by an earlier handler of this notification.
                if (RetrieveMediator(mediator.MediatorName) == mediator) mediator.HandleNotification(note);
            }
        }

        public void SendNotification(int name) { NotifyObservers(new Notification(name)); }
        public void SendNotification(int name, object body) { NotifyObservers(new Notification(name, body)); }
        /// <summary>
        /// The callback overload sends no body and no type.
        /// </summary>
        public void SendNotification(int name, Action action) { NotifyObservers(new Notification(name, null, null, action)); }
        public void SendNotification(int name, object body, string type) { NotifyObservers(new Notification(name, body, type)); }
    }
}
