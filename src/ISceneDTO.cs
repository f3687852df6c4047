/// <summary>
/// Configuration a scene is opened with, handed on by GeneralEventSystem.
/// </summary>
public interface ISceneDTO
{
}
