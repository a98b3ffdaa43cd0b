using System.Collections;

/// <summary>
/// An object kept as a JSON dictionary. MiniJSON.Json.Serialize writes it through Serialize().
/// </summary>
public interface iJSON
{
    IDictionary Serialize();

    void Deserialize(IDictionary obj);
}
