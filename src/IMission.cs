/// <summary>
/// Marks a mission (Mission implements it).
/// </summary>
public interface IMission
{
}
