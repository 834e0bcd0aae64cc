namespace Labyrinth
{
	/// <summary>
	/// Enemy animation (BattleController declares a field of this type but never uses it).
	/// </summary>
	public class EnemyAnim
	{
	}
}
