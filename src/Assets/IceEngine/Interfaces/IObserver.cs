namespace IceEngine.Interfaces
{
    // Named by IView; the Facade dispatches to its mediators and commands itself, so no members are needed.
    public interface IObserver
    {
    }
}
