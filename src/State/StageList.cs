/*
 * Enumerates the seven stages. Each one carries a bool flag and the StagePlayChecker nested type
 * of the same name.
 */
namespace GirlsEden.State
{
    /// <summary>ステージの種類の列挙定数</summary>
    enum StageList
    {
        /// <summary>
        /// Only Grassland passes true; every later stage passes false.
        /// </summary>
        [StageListAttribute(true, typeof(StagePlayChecker.Grassland))]
        Grassland,

        [StageListAttribute(false, typeof(StagePlayChecker.Darkness))]
        Darkness,

        [StageListAttribute(false, typeof(StagePlayChecker.Fire))]
        Fire,

        [StageListAttribute(false, typeof(StagePlayChecker.Cave))]
        Cave,

        [StageListAttribute(false, typeof(StagePlayChecker.Mountain))]
        Mountain,

        [StageListAttribute(false, typeof(StagePlayChecker.DemonCastle))]
        DemonCastle,

        [StageListAttribute(false, typeof(StagePlayChecker.GirlsEden))]
        GirlsEden,
    }
}
