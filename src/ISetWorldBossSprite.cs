/// <summary>
/// Contract for objects that set a world boss sprite on request.
/// </summary>
public interface ISetWorldBossSprite
{
	void SetSprite();
}
