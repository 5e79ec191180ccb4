/*
 * Holds the data and behaviour of one collectible item, reached through a single shared Instance
 * whose type, position, direction and collected flag are all settable. Sprite maps ItemType to a
 * bitmap. Render draws that bitmap only while the item is uncollected. Updata checks the player's
 * rectangle against a one-cell hitbox at X, Y, applies the effect for the item's type, and then
 * sets IsGet. From then on, both Render and Updata skip the item.
 */
using SharpDX.Mathematics.Interop;
using GirlsEden.GUI;
using GirlsEden.Resource;

namespace GirlsEden.State
{
	/// <summary>
	/// アイテムの情報を表す
	/// </summary>
	internal sealed class ItemState : IMapObjectState
	{
		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		internal static ItemState Instance { get; } = new ItemState();

		/// <summary>
		/// アイテム描画のタイプを表す
		/// </summary>
		public ItemType ItemType { get; set; }

		/// <summary>
		/// 描画する画像を取得する
		/// </summary>
		public BitmapResource Sprite
		{
			get
			{
				switch (this.ItemType)
				{
					case ItemType.LifeHeel: return BitmapResource.Item0;
					case ItemType.ShotHeel: return BitmapResource.Item1;
					case ItemType.TimeStop: return BitmapResource.Item2;
					case ItemType.ScoreUp0: return BitmapResource.Item3;
					case ItemType.ScoreUp1: return BitmapResource.Item4;
					case ItemType.ScoreUp2: return BitmapResource.Item5;
					default: throw new System.NotImplementedException();
				}
			}
		}

		/// <summary>
		/// 描画する向きを取得・設定する
		/// </summary>
		public Direction Direction { get; set; }

		/// <summary>
		/// 挿入するマスの数を取得する
		/// </summary>
		public int InsertMassCountX { get { return 1; } }

		/// <summary>
		///開始Y位置の調整を行うオフセットを取得する
		/// </summary>
		public float StartOffsetY { get { return 0; } }

		/// <summary>
		/// X座標を取得・設定する
		/// </summary>
		public float X { get; set; }

		/// <summary>
		/// Y座標を取得・設定する
		/// </summary>
		public float Y { get; set; }

		/// <summary>
		/// 幅を取得する
		/// </summary>
		public float Width { get { return ActionPart.MapMassWidth; } }

		/// <summary>
		/// 高さを取得する
		/// </summary>
		public float Height { get { return ActionPart.MapMassHeight; } }

		/// <summary>
		/// 入手済みかを取得・設定する
		/// </summary>
		public bool IsGet { get; set; }

		/// <summary>
		/// インスタンスを初期化する
		/// </summary>
		private ItemState()
		{
		}

		/// <summary>
		/// 開始床にするか初期化する
		/// </summary>
		public void InitStartFloor()
		{
			// IsGet starts true when the random draw is below 70, which hides the item and
			// disables its pickup from the start.
			this.IsGet = Randomizer.GetRandom(100 + 1) < 70;
			this.Direction = Randomizer.GetDirection;
		}

		/// <summary>
		/// 描画処理を行う
		/// </summary>
		/// <param name="dr">描画処理を行うレンダラー</param>
		public void Render(DisplayRenderer dr)
		{
			if (this.IsGet == false)
			{
				dr.DrawImage(this.Sprite, this.Direction, this.X, this.Y);
			}
		}

		/// <summary>
		/// 情報更新処理を行う
		/// </summary>
		public void Updata()
		{
			if (this.IsGet == false)
			{
				PlayerState player = PlayerState.Instance;
				// The hitbox is exactly one map cell at (X, Y), matching Width and Height.
				if (player.Rect.HitTest(new MapRect(this.X, this.Y, this.Width, this.Height)) == true)
				{
					switch (this.ItemType)
					{
						case ItemType.LifeHeel:
						{
							// At full life, 1000 points are added and Life is still incremented;
							// any cap on Life is enforced inside PlayerState.
							if (player.IsLifeMax == true)
							{
								PlayData.Instance.Score += 1000;
							}
							player.Life++;
							break;
						}
						case ItemType.ShotHeel:
						{
							// Works like life recovery: at the shot maximum, 1000 points are
							// added, and ShotCount still rises by 10.
							if (player.IsShotCountMax == true)
							{
								PlayData.Instance.Score += 1000;
							}
							player.ShotCount += 10;
							break;
						}
						case ItemType.TimeStop:
						{
							// Only the flag is set here; whatever freezing it causes happens in
							// the code that reads IsTimeStop.
							player.IsTimeStop = true;
							break;
						}
						case ItemType.ScoreUp0:
						{
							PlayData.Instance.Score += 5000;
							break;
						}
						case ItemType.ScoreUp1:
						{
							PlayData.Instance.Score += 10000;
							break;
						}
						case ItemType.ScoreUp2:
						{
							PlayData.Instance.Score += 50000;
							break;
						}
						default: throw new System.NotImplementedException();
					}

					// Set after the effect is applied, so each item takes effect once. Later calls
					// return at the IsGet check.
					this.IsGet = true;
				}
			}
		}
	}
}
