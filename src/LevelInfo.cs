/// <summary>
/// A level that can be written out as text, in the format GameController.LoadLevel reads.
/// </summary>
public interface LevelInfo
{
	string GetAsString();
}
