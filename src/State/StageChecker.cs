/*
 * Unlock rules and map tiles are set per stage by nested sealed subclasses of an abstract base.
 * The base constructor is private, so only these nested classes can derive from it. Check says
 * whether a stage can be played: Grassland always can, and each later stage needs the stage before
 * it cleared. EndlessModePlayCondition needs the stage itself cleared. Both read StageListData.Ary
 * indexed by the StageList value cast to int, so the enum order must match the array.
 */
using GirlsEden.Resource;

namespace GirlsEden.State
{
    abstract class StagePlayChecker
    {
        public abstract bool Check { get; }
        public abstract bool EndlessModePlayCondition { get; }
        public abstract BitmapResource MapChip { get; }

        /// <summary>
        /// A private constructor is still reachable from nested classes, which keeps the set of
        /// stages closed.
        /// </summary>
        private StagePlayChecker() { }

        public sealed class Grassland : StagePlayChecker
        {
            /// <summary>
            /// The first stage needs no prior clear.
            /// </summary>
            public override bool Check { get { return true; } }
            public override bool EndlessModePlayCondition { get { return StageListData.Ary[(int)StageList.Grassland].IsClear; } }
            /// <summary>
            /// Tile sets are numbered in stage order, MapChip0 through MapChip6.
            /// </summary>
            public override BitmapResource MapChip { get { return BitmapResource.MapChip0; } }
        }

        public sealed class Darkness : StagePlayChecker
        {
            /// <summary>
            /// Darkness unlocks after Grassland is cleared; each following stage checks the one
            /// before it in the same way.
            /// </summary>
            public override bool Check { get { return StageListData.Ary[(int)StageList.Grassland].IsClear; } }
            public override bool EndlessModePlayCondition { get { return StageListData.Ary[(int)StageList.Darkness].IsClear; } }
            public override BitmapResource MapChip { get { return BitmapResource.MapChip1; } }
        }

        public sealed class Fire : StagePlayChecker
        {
            public override bool Check { get { return StageListData.Ary[(int)StageList.Darkness].IsClear; } }
            public override bool EndlessModePlayCondition { get { return StageListData.Ary[(int)StageList.Fire].IsClear; } }
            public override BitmapResource MapChip { get { return BitmapResource.MapChip2; } }
        }

        public sealed class Cave : StagePlayChecker
        {
            public override bool Check { get { return StageListData.Ary[(int)StageList.Fire].IsClear; } }
            public override bool EndlessModePlayCondition { get { return StageListData.Ary[(int)StageList.Cave].IsClear; } }
            public override BitmapResource MapChip { get { return BitmapResource.MapChip3; } }
        }

        public sealed class Mountain : StagePlayChecker
        {
            public override bool Check { get { return StageListData.Ary[(int)StageList.Cave].IsClear; } }
            public override bool EndlessModePlayCondition { get { return StageListData.Ary[(int)StageList.Mountain].IsClear; } }
            public override BitmapResource MapChip { get { return BitmapResource.MapChip4; } }
        }

        public sealed class DemonCastle : StagePlayChecker
        {
            public override bool Check { get { return StageListData.Ary[(int)StageList.Mountain].IsClear; } }
            public override bool EndlessModePlayCondition { get { return StageListData.Ary[(int)StageList.DemonCastle].IsClear; } }
            public override BitmapResource MapChip { get { return BitmapResource.MapChip5; } }
        }

        public sealed class GirlsEden : StagePlayChecker
        {
            /// <summary>
            /// GirlsEden never checks its own clear flag. Both conditions read DemonCastle, so
            /// clearing DemonCastle unlocks normal and endless play together.
            /// </summary>
            public override bool Check { get { return StageListData.Ary[(int)StageList.DemonCastle].IsClear; } }
            public override bool EndlessModePlayCondition { get { return StageListData.Ary[(int)StageList.DemonCastle].IsClear; } }
            public override BitmapResource MapChip { get { return BitmapResource.MapChip6; } }
        }
    }
}
