/*
 * UI controller whose Initialize and per-frame Update are empty.
 */
using CaltaDex;

namespace Labyrinth
{
	public class BattleEffectArea : UIBaseObjectController
	{
		// 初期化
		public void Initialize()
		{
		}
		
		// 更新処理
		void Update()
		{
		}
	}
}
