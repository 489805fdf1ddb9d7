namespace IceEngine.Json.Reflection
{
    // Reads one member of an object (the JSON serializer's getter for a field or property).
    public delegate object GenericGetter(object obj);
}
