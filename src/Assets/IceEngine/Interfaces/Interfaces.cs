/*
 * These interfaces set out a notification-driven structure in which every proxy, mediator, command
 * and notification is identified by an int name rather than a string. A facade is also a notifier
 * and offers the registration calls of the model (proxies), the view (mediators and observers) and
 * the controller (commands), plus broadcasting notifications. Commands are registered as a Type,
 * and each one is executed with the notification that triggered it. Proxies and mediators have
 * OnRegister and OnRemove hooks, and a mediator lists the notification names it wants to handle.
 */
using System;
using System.Collections.Generic;

namespace IceEngine.Interfaces
{
	public interface ICommand
	{
		void Execute(INotification notification);
	}

	public interface IController
	{
		void RegisterCommand(int notificationName, Type commandType);
		void ExecuteCommand(INotification notification);
		void RemoveCommand(int notificationName);
		bool HasCommand(int notificationName);
	}

	public interface IFacade : INotifier
	{
		void RegisterProxy(IProxy proxy);
		IProxy RetrieveProxy(int proxyName);
		IProxy RemoveProxy(int proxyName);
		bool HasProxy(int proxyName);
		void RegisterCommand(int notificationName, Type commandType);
		void RemoveCommand(int notificationName);
		bool HasCommand(int notificationName);
		void RegisterMediator(IMediator mediator);
		IMediator RetrieveMediator(int mediatorName);
		IMediator RemoveMediator(int mediatorName);
		bool HasMediator(int mediatorName);
		void NotifyObservers(INotification note);
	}

	public interface IMediator
	{
		int MediatorName { get; }
		object ViewComponent { get; set; }
		/// <summary>
		/// Returns the notification names this mediator should receive in HandleNotification.
		/// </summary>
		IList<int> ListNotificationInterests();
		void HandleNotification(INotification notification);
		void OnRegister();
		void OnRemove();
	}

	public interface IModel
	{
		void RegisterProxy(IProxy proxy);
		IProxy RetrieveProxy(int proxyName);
		IProxy RemoveProxy(int proxyName);
		bool HasProxy(int proxyName);
	}

	public interface INotification
	{
		int Name { get; }
		object Body { get; set; }
		string Type { get; set; }
		/// <summary>
		/// A notification can carry an Action callback in addition to its body and type string.
		/// </summary>
		Action Action { get; set; }
		string ToString();
	}

	public interface INotifier
	{
		void SendNotification(int notificationName);
		void SendNotification(int notificationName, object body);
		void SendNotification(int notificationName, Action action);
		void SendNotification(int notificationName, object body, string type);
	}

	public interface IProxy
	{
		int ProxyName { get; }
		object Data { get; set; }
		void OnRegister();
		void OnRemove();
	}

	public interface IView
	{
		void RegisterObserver(int notificationName, IObserver observer);
		/// <summary>
		/// Observers are removed by the context object they notify, not by observer reference.
		/// </summary>
		void RemoveObserver(int notificationName, object notifyContext);
		void NotifyObservers(INotification note);
		void RegisterMediator(IMediator mediator);
		IMediator RetrieveMediator(int mediatorName);
		IMediator RemoveMediator(int mediatorName);
		bool HasMediator(int mediatorName);
	}
}
