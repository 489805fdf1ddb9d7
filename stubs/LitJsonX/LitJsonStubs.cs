// Replacement for LitJsonX (outside code): the two types named by LitJsonTypes.cs, left empty.
namespace LitJsonX
{
    public class JsonWriter { }

    public interface IJsonWrapper { }
}
