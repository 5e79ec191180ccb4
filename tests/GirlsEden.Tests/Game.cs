/*
 * Runs the game frame by frame for the tests. Each frame replaces the held keys in Keyboard.Held,
 * refreshes KeyboardEvent.Instance, passes it to the current scene and renders that scene through
 * one shared DisplayRenderer. Scene reads and writes Display.Instance.Scene, so every helper works
 * on the program's singletons. The assembly attribute runs tests one at a time over that shared
 * state.
 */
using System;
using GirlsEden.GUI;
using GirlsEden.Input;
using GirlsEden.State;
using SharpDX.DirectInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GirlsEden.Tests
{
    /// <summary>Display.MainLoop と同じ順でキーを読み、シーンを動かし、描画する</summary>
    internal static class Game
    {
        private static readonly DisplayRenderer renderer = new DisplayRenderer(IntPtr.Zero);

        internal static Scene Scene
        {
            get { return Display.Instance.Scene; }
            set { Display.Instance.Scene = value; }
        }

        /// <summary>keys を押したまま1フレーム進める</summary>
        internal static void Frame(params Key[] keys)
        {
            // The held set is replaced rather than added to, so any key that is left out counts as
            // released this frame.
            Keyboard.Held.Clear();
            Keyboard.Held.UnionWith(keys);
            KeyboardEvent.Instance.Updata();
            Scene.OnEvent(KeyboardEvent.Instance);
            renderer.Begin();
            Scene.OnRender(renderer);
            renderer.End();
        }

        /// <summary>キーを押して離す</summary>
        internal static void Tap(Key key)
        {
            Frame(key);
            // This empty frame releases the key, so the next press of it starts as StartPress
            // again.
            Frame();
        }

        /// <summary>キーを押さずに進める</summary>
        internal static void Wait(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>ステージ選択と同じ手順でステージを始める</summary>
        internal static void StartStage(StageList stage, StageMode mode)
        {
            GameData.InitStageStartTime(stage, mode);
            GameData.InitFloor();
            Scene = new ActionScene();
        }

        /// <summary>指定のフロアを作り直す（ボス部屋の手前はボスのフロア - 1）</summary>
        internal static void GoToFloor(int floor)
        {
            PlayerState.Instance.NowFloor = floor;
            GameData.InitFloor();
        }

        /// <summary>残りライフ1の敵の弱点にプレイヤーのショットを置き、次のフレームで倒させる</summary>
        internal static void PutFinishingShot(EnemyState enemy)
        {
            // At life 1 the shot's single hit defeats the enemy. The shot sits near the centre of
            // the weak rectangle: a weak rect at X 100 with Width 40 gives shot X 100 + 20 - 10 =
            // 110.
            enemy.NowLife = 1;
            MapRect weak = enemy.WeakRect;
            PlayerShot.List.Add(new PlayerShot(PlayerState.Instance)
            {
                Direction = enemy.Direction,
                X = weak.X + weak.Width / 2 - 10,
                Y = weak.Y + weak.Height / 2 - 5,
            });
        }

        /// <summary>メニューのカーソルを count 回動かす（切り替えの待ちも含む）</summary>
        internal static void Move(Key key, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(key);
                Wait(12);
            }
        }
    }
}
