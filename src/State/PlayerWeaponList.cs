/*
 * Enumerates the player's ten weapons. Each one carries an attribute holding a bool and the
 * PlayerWeaponGetConditioner nested type of the same name.
 */
namespace GirlsEden.State
{
    using Input;
    using Resource;

    /// <summary>プレイヤーの武器の種類の列挙定数</summary>
    enum PlayerWeaponList
    {
        /// <summary>
        /// Sword is the only member whose attribute flag is true; every other weapon passes false.
        /// When adding a weapon, give it both values in the same way.
        /// </summary>
        [PlayerWeaponListAttribute(true, typeof(PlayerWeaponGetConditioner.Sword))]
        Sword,

        [PlayerWeaponListAttribute(false, typeof(PlayerWeaponGetConditioner.SwordPlus))]
        SwordPlus,

        [PlayerWeaponListAttribute(false, typeof(PlayerWeaponGetConditioner.HolySword))]
        HolySword,

        [PlayerWeaponListAttribute(false, typeof(PlayerWeaponGetConditioner.DragonSlayer))]
        DragonSlayer,

        [PlayerWeaponListAttribute(false, typeof(PlayerWeaponGetConditioner.BarrierSword))]
        BarrierSword,

        [PlayerWeaponListAttribute(false, typeof(PlayerWeaponGetConditioner.Hammer))]
        Hammer,

        [PlayerWeaponListAttribute(false, typeof(PlayerWeaponGetConditioner.MegatonHammer))]
        MegatonHammer,

        [PlayerWeaponListAttribute(false, typeof(PlayerWeaponGetConditioner.SpinCutter))]
        SpinCutter,

        [PlayerWeaponListAttribute(false, typeof(PlayerWeaponGetConditioner.SpinCutterPlus))]
        SpinCutterPlus,

        [PlayerWeaponListAttribute(false, typeof(PlayerWeaponGetConditioner.LongSword))]
        LongSword,
    }
}
