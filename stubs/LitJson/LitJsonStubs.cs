// Replacement for LitJson (outside code): the two types named by LitJsonTypes.cs, left empty.
namespace LitJson
{
    /// <summary>
    /// Empty, unlike LitJson's JsonWriter, which writes JSON text.
    /// </summary>
    public class JsonWriter { }

    public interface IJsonWrapper { }
}
