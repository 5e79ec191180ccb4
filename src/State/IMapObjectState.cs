namespace GirlsEden.State
{
    using GUI;
    using Resource;
    using State;

    /// <summary>マップ上に存在するオブジェクトに共通する状態管理のクラスのインターフェース</summary>
    interface IMapObjectState
    {
        #region プロパティ

        /// <summary>このオブジェクトの画像情報を取得</summary>
        BitmapResource Sprite { get; }

        /// <summary>このオブジェクトの向き</summary>
        Direction Direction { get; set; }

        /// <summary>
        /// マップ中に出現する時に挿入する円柱の本数
        /// ** もしも倍以上になった場合はMapPartクラスへ実装してください **
        /// </summary>
        int InsertMassCountX { get; }

        /// <summary>
        /// 床の積まれた数を考慮して開始座標をオフセットするための
        /// 初期化の時点で変更を行わない場合は必ず「１」にしてください
        /// <c>ActionPart.FloorLayerNumber * ActionPart.FloorMassHeight + InputOffsetY</c>
        /// </summary>
        float StartOffsetY { get; }

        /// <summary>X座標</summary>
        float X { get; set; }

        /// <summary>Y座標</summary>
        float Y { get; set; }

        /// <summary>画像の幅</summary>
        float Width { get; }

        /// <summary>画像の高さ</summary>
        float Height { get; }

        #endregion

        #region メソッド

        /// <summary>リソースを使用して描画するメソッド</summary>
        void Render(DisplayRenderer dr);

        /// <summary>
        /// 初期の座標を設定するメソッド
        /// このクラスを継承したクラスは他クラスからでも使用する
        /// </summary>
        void InitStartFloor();
        #endregion
    }

    /// <summary>プレイヤーの攻撃、武器の更新を行うクラスのインターフェース</summary>
    interface IWeaponUpdataActor
    {
        #region プロパティ

        /// <summary>この武器を持っているクラス</summary>
        IMapObjectState User { get; }
        #endregion

        #region メソッド

        /// <summary>アクションの更新</summary>
        /// <param name="weapon">武器の状態</param>
        void Updata(WeaponState weapon);
        #endregion
    }
}
