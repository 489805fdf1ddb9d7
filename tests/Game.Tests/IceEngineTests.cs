/*
 * Tests the IceEngine facade's mediator routing, the millisecond time formatter and SafeObjPool.
 * Listener is interested only in notification 100; it records each body and marks itself when
 * OnRemove is called. Other counts each notification 101 it gets.
 */
using System.Collections.Generic;
using IceEngine.Interfaces;
using IceEngine.Patterns;
using IceEngine.Utils;
using UnityEngine;
using Xunit;

public class IceEngineTests
{
    class Listener : Mediator
    {
        public readonly List<int> heard = new List<int>();
        public bool removed;
        public override IList<int> ListNotificationInterests() { return new List<int> { 100 }; }
        /// <summary>
        /// Casts the body to int, so any notification sent with id 100 must carry an int body.
        /// </summary>
        public override void HandleNotification(INotification n) { heard.Add((int)n.Body); }
        public override void OnRemove() { removed = true; }
    }

    class Other : Mediator
    {
        public int count;
        public override IList<int> ListNotificationInterests() { return new List<int> { 101 }; }
        public override void HandleNotification(INotification n) { count++; }
    }

    [Fact]
    public void FacadeHandsNotificationsToTheMediatorsThatListThem()
    {
        var facade = Facade.Instance;
        var first = new Listener();
        var other = new Other();
        facade.RegisterMediator(first);
        facade.RegisterMediator(other);
        facade.SendNotification(100, 1);
        Assert.Equal(new[] { 1 }, first.heard);
        Assert.Equal(0, other.count);

        var second = new Listener();
        // Registering a second Listener calls OnRemove on the first one. From then on only the
        // second Listener receives 100.
        facade.RegisterMediator(second);
        Assert.True(first.removed);
        facade.SendNotification(100, 2);
        Assert.Equal(new[] { 1 }, first.heard);
        Assert.Equal(new[] { 2 }, second.heard);

        // Once both are removed, neither hears the later sends.
        facade.RemoveMediator(second.MediatorName);
        facade.RemoveMediator(other.MediatorName);
        facade.SendNotification(100, 3);
        facade.SendNotification(101);
        Assert.Equal(new[] { 2 }, second.heard);
        Assert.Equal(0, other.count);
    }

    [Fact]
    public void TimeIsFormattedAsMinutesSecondsAndFraction()
    {
        // 61230 ms is 1 minute and 1.23 seconds. Without the hours flag, 3660000 ms is shown as 61
        // minutes.
        Assert.Equal("01:01.23", TimeUtil.FormatMilliSecondsToString(61230, 2, false));
        Assert.Equal("61:00.00", TimeUtil.FormatMilliSecondsToString(3660000, 2, false));
        // 3723000 ms is 1 hour, 2 minutes and 3 seconds, shown with one fraction digit. With zero
        // digits, 5999 ms is cut to 00:05 and not rounded.
        Assert.Equal("01:02:03.0", TimeUtil.FormatMilliSecondsToString(3723000, 1, true));
        Assert.Equal("00:05", TimeUtil.FormatMilliSecondsToString(5999, 0, false));
    }

    [Fact]
    public void PoolHandsBackWaitingObjectsButNoDestroyedOnes()
    {
        new Session();
        var car = new GameObject("car");
        SafeObjPool<GameObject>.Put("k", car);
        // Put deactivates the object. Get hands back the same object and returns null once the key
        // is empty.
        Assert.False(car.active);
        Assert.Same(car, SafeObjPool<GameObject>.Get("k"));
        Assert.Null(SafeObjPool<GameObject>.Get("k"));
        SafeObjPool<GameObject>.Put("k", car);
        SafeObjPool<GameObject>.GC();
        // After GC the pooled object is destroyed, which the == check against null detects. An
        // object destroyed while in the pool is not handed back.
        Assert.True(car == null);
        var other = new GameObject("other");
        SafeObjPool<GameObject>.Put("k", other);
        Object.Destroy(other);
        Assert.Null(SafeObjPool<GameObject>.Get("k"));
    }
}
