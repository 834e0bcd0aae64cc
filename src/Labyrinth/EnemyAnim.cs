using UnityEngine;

namespace Labyrinth
{
	/// <summary>
	/// 敵のアニメーション (BattleController declares a field of this type but never uses it).
	/// </summary>
	public class EnemyAnim : MonoBehaviour
	{
	}
}
