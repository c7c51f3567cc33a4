/// <summary>
/// Fields of one Facebook app request, each kept as a string.
/// </summary>
public struct FaceBookMessage
{
    public string id;
    public string from_id;
    public string from_name;
    public string message;
    public string created_time;
}
