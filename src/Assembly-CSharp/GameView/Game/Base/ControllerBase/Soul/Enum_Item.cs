/*
 * Item-side enumerations: trigger kinds, effects, item types, IDs, enemy types, drop sources and
 * gestures. Most lists number implicitly from their first member, so inserting a member mid-list
 * renumbers every later one. Several end in EnumLength, Length or EnemySize, whose value equals
 * the count of members before it. Enum_ItemEffect uses powers of two so effects combine in one
 * value.
 */
using UnityEngine;

namespace dradevan
{
    namespace Item
    {
        /// <summary>
        /// None is 0, so an unset field of this type reads as None.
        /// </summary>
        public enum Enum_ItemTriggerEffectType
        {
            None = 0,
            CameraStop,
            ShowWin,
            Boss,
            Condition,
            QuitHuanJing,
            TeachOperation,
            AllowOperation,
            AddAnger,
            ShowDialog,
            TeachFinish,
            SetTimeScale,
            SetTimeScale0,
            ShowTanMu,
            QTE,
            QTE_EatArrow,
            JinZhiJieLi,
            YunXuJieLi,
            SetTimeScaleWhenWin,
            TeachSetTimeScale0,
            ShowAfterQteWin,
            Teach_JiLuYi,
            GestureBegin,
            GestureEnd,
            ForceShowAccount
        }

        /// <summary>
        /// Eat is 0 and there is no None member, so an unset trigger type reads as Eat.
        /// </summary>
        public enum Enum_ItemTriggerType
        {
            Eat = 0,
            Hurt,
            Attack,
            Collider,
            DestroyEnemy,
            BossActive,
            Move,
            Trigger,
            HitBoss,
            JumpOut,
            EnemyAttack,
            HurtOrDisappear,
            Fall,
            StartTween,
            Item_Jump,
            Item_HMove,
            PlayAnimation,
            InitGesture
        }

        /// <summary>
        /// Numbered 0 to 15; names shared with Enum_ItemID carry other numbers (WuDi is 4 here, 1
        /// there), so a cast between them loses the meaning.
        /// </summary>
        public enum Enum_ItemSingleEffect
        {
            None = 0,
            DoubleEnergy,     //加倍能量
            AddSpeed,         //加速
            CiTie,      //金币磁铁
            WuDi,       //无敌
            EnterHuanJing,
            PowerUp,        //强力补给
            StageItem_KuangNu,
            SkillBuff,
            ChargeRunning,
            ShiJian,
            JinBiShuangBei,
            KaiJu100,
            KaiJu200,
            KaiJu500,
            XuanYun,
        }

        /// <summary>
        /// Each member is a distinct bit: AddScore | AddMoney is 4 + 64 = 68, and (value &amp;
        /// AddHp) != 0 tests one effect. Without a [Flags] attribute, ToString on a combination
        /// prints the number, not the names.
        /// </summary>
        public enum Enum_ItemEffect      //主角吃到道具后，道具效果
        {
            None = 0,
            SubHp = 1,      //扣血
            AddHp = 2,
            AddScore = 4,   //加分
            AddAnger = 8,   //加怒气
            AddNengLiang = 16,  //加能量
            CollideFly = 32,    //碰撞飞
            AddMoney = 64,
        }

        /// <summary>
        /// ZhangAi is 0, so an unset item type reads as ZhangAi.
        /// </summary>
        public enum Enum_ItemType   //道具类型
        {
            ZhangAi = 0,
            Enemy,
            DaoJu,
            JinBi,
            Collider,
            ItemGroup,
            Other,
            Arrow,
            RefreshPoint,
            Activity_Word
        }

        public enum Enum_ItemFlyType
        {
            FlyOutOfView = 0,
            FlyToPlayer,
            FlyToTarget
        }

        public enum Enum_ItemFlyAfterTrigger
        {
            None = 0,
            Landscape
        }

        /// <summary>
        /// Counted implicitly from CiTie = 0; the numbers noted from LiBao_TiaoZhan (36) to
        /// ShiYong_ligong (52) match that count, later members run to LiBao_kuangbiao = 76, and
        /// EnumLength is 77, the count of real IDs. Inserting a member above shifts every later
        /// value, so an ID kept or sent as a number would then name another item.
        /// </summary>
        public enum Enum_ItemID  //道具ID
        {
            //---atlas_soul_allin
            None = -1,
            CiTie = 0,
            WuDi = 1,
            DoubleEnergy,     //加倍能量
            JinBiShuangBei,    //金币双倍
            ChaoJiBianShen,    //超级变身
            KaiJu100,
            KaiJu200,
            KaiJu500,
            JiLuYi,
            Revive,
            LiBao_TuHao,        //大礼包
            LiBao_NengLiangPing,    //能量瓶
            LiBao_JiHuoMa,          //激活码
            LiBao_TiYan,

            //atlas_soul_money
            LiBao_XinNian,     //1元新年礼包
            XiaoNengLiangDou,
            ZhongNengLiangDou,
            DaNengLiangDou,
            NengLiangQiu,
            XiaoJinBi,
            ZhongJinBi,
            DaJinBi,
            AddSpeed,         //加速
            XiaoCaiBuDai,
            ZhongCaiBuDai,
            DaCaiBuDai,
            TouZi,

            //道具三选一
            HPItem,
            EnergyItem,
            Skill,
            StageItem_KuangNu,
            YeYeSuiPian,
            NaNaSuiPian,
            LiGongNanSuiPian,
            DaMaSuiPian,
            GuanQianPingZheng,
            LiBao_TiaoZhan,     //挑战礼包，36
            FenSiSuiPian,       //刀兵尿，37
            LiBao_ChongKe,       //充值礼包，38
            LiBao_LiGongNan,    //立功男，39
            LiBao_360,          // 360渠道礼包，40
            LiBao_xinshou2,      //更换版本的第二个新手礼包，41
            LiBao_anhui,        //代理商的礼包，42
            ShiYong_DaBai_2,     //大白箭，43
            ShiYong_DaBai_5,     //大白箭，44
            ShiYong_ligong_3,     //李功男，45
            Active_liu,                 //活动6代币，46
            Active_yi,                  //活动1代币，47
            Active_kuai,         //活动块代币，48
            Active_le,           //活动乐代币，49
            ShiJian,            //史诗64张卡牌中吃碎片的可升级字样，50
            ShiYong_DaBai,       //用于储存大白在玩法一中的使用次数,51
            ShiYong_ligong,       //用于储存立功男在玩法一中的使用次数,52
            LiBao_BuChangA,
            LiBao_BuChangB,
            LiBao_BuChangC,
            LiBao_BuChangD,
            LiBao_BuChangE,
            LiBao_360Zhi,
            LiBao_ChaoZhi,
            LiBao_TuHao2,
            LiBao_TeQuan,
            LiBao_ShuangKuai,
            LiBao_KuaiGan,
            LiBao_360new,
            LiBao_360only,
            LiBao_ErTong,
            LiBao_DuanWu,
            LiBao_kaiju,
            LiBao_binfen,
            LiBao_xiari,
            LiBao_kaixin,
            LiBao_huanle,
            LiBao_huanxiang,
            LiBao_jisu,
            LiBao_chognci,
            LiBao_kuangbiao,
            EnumLength
        }

        /// <summary>
        /// Own numbering: WuDi is 1 as in Enum_ItemID, but 0, 2 and 3 name other things there, such
        /// as CiTie = 0.
        /// </summary>
        public enum Enum_ItemID_Endless  //无尽道具ID
        {
            None = -1,
            Change_FullSkill = 0,
            WuDi = 1,
            Change_HeavyArmor = 2,
            Add_Hp1 = 3,
        }

        public enum Enmu_MoveType
        {
            Forward = 0,
            FallDown
        }

        /// <summary>
        /// Explicit 50, 100, 300, unlike the same-named Enum_ItemID members (23, 24, 25), so a cast
        /// between them does not match names.
        /// </summary>
        public enum Enum_ItemCaiBuJun
        {
            XiaoCaiBuDai = 50,
            ZhongCaiBuDai = 100,
            DaCaiBuDai = 300
        }

        public enum Enum_ColliderExpandParam
        {
            None = 0,
            BoundItemID = 1
        }

        public enum Enum_DeleteState
        {
            None = 0,
            Prepare,
            Delete
        }

        /// <summary>
        /// None is -1 and Human1 is 0, so a default field reads as Human1; EnumLength is 16, the
        /// count from Human1 to Endless_Boss_DuMoJiang3.
        /// </summary>
        public enum Enum_EnemyType   //暂时只有人形能用
        {
            None = -1,
            Human1 = 0,
            Boss_ZhutianTongzi,
            Human2,
            HJ_Eye,
            HJ_LaoShu,
            Boss_DuMoJiang,
            Boss_ZhutianTongzi2,
            Boss_ZhutianTongzi3,
            Boss_DuMoJiang2,
            Boss_DuMoJiang3,
            Endless_Boss_ZhutianTongzi,
            Endless_Boss_ZhutianTongzi2,
            Endless_Boss_ZhutianTongzi3,
            Endless_Boss_DuMoJiang,
            Endless_Boss_DuMoJiang2,
            Endless_Boss_DuMoJiang3,
            EnumLength
        }

        /// <summary>
        /// Human2 is 1 here but 2 in Enum_EnemyType, so map by name; EnemySize is 2.
        /// </summary>
        public enum Enum_EnemyTypeInAdjust
        {
            Human1 = 0,
            Human2,
            EnemySize
        }

        public enum Enum_EnemyShowCondition
        {
            None = 0,
            QingJia,
            ZhongJia
        }

        /// <summary>
        /// Members are Chinese identifiers; Length is 3, the count before it.
        /// </summary>
        public enum Enum_DropFrom
        {
            刀兵 = 0,
            弓兵,
            障碍,
            Length
        }

        /// <summary>
        /// Left is 0, so the default is Left, not Middle.
        /// </summary>
        public enum Enum_ItemRoad { Left, Middle, Right }

        public enum Enum_TriggerAnimatorType
        {
            None = 0,
            QuanTaoShort,
            QuanTaoLong
        }

        /// <summary>
        /// Length is 3, the count of gesture types before it.
        /// </summary>
        public enum Enum_GestureType
        {
            E_GestureTriangle = 0,
            E_GestureHorizonLine,
            E_GestureV,
            Length
        }

        /// <summary>
        /// Ranks count from 0: E_GestureRank1 is 0, E_GestureRank3 is 2.
        /// </summary>
        public enum Enum_GestureRank
        {
            E_GestureRank1 = 0,
            E_GestureRank2,
            E_GestureRank3
        }
    }
}
