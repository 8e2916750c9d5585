/*
 * Reacts when a child trigger volume of an ItemNode is touched by the player, a hero skill or the
 * dead player. OnTriggerEnter branches on the trigger type. Movement, falling, tween, jump,
 * lateral-move and animation types act on the spot and return. Other types report the hit to
 * PlayerManager and may hide the trigger, recording it in the node's listTriggerHide so the node's
 * OnSpawned can reactivate it. Start folds the inspector effect list into the iEffect bitmask. The
 * two scale methods stretch the box along z from its first-seen size.
 */
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;
using System.Collections.Generic;

namespace dradevan.Item
{
    public class ItemTrigger : MonoBehaviour
    {
        public Enum_ItemTriggerType type;

        [HideInInspector]
        public int iEffect;
        public ItemNode itemNode;

        public bool isDestroyAfterTrigger = false;
        //---重生后是否更换道路
        public bool isChangeRoadAfterRevive = false;

        //---碰撞后自动隐藏，一般针对复杂的障碍物
        public bool isHideAfterTrigger;
        public bool isDirectlyHurt;

        public Enum_ItemSingleEffect itemSingleEffect;

        /// <summary>
        /// 物品触发后淡入
        /// </summary>
        public Enum_ItemFlyAfterTrigger itemFlyAfterTrigger = Enum_ItemFlyAfterTrigger.Landscape;


        //---碰撞缩放相关参数
        Vector3 v3TriggerBaseSize;
        /// <summary>
        /// Base center and size cached on the first scale call, so every later scale starts from
        /// the original box rather than a stretched one.
        /// </summary>
        Vector3 v3TriggerBaseCenter;
        bool isScaled = false;
        bool isSetStartPosition = false;

        public Animator animator;
        public Enum_TriggerAnimatorType triggerAnimatorType;

        public List<Enum_ItemEffect> listEffect = new List<Enum_ItemEffect>();

        public List<UITweener> tweenGroup;

        /// <summary>
        /// ORs the effect values into one bitmask; effects worth 1 and 4 give iEffect 5. The list
        /// is then dropped, because only the mask is used afterwards.
        /// </summary>
        private void Start()
        {
            for (int i = 0; i < listEffect.Count; ++i)
            {
                iEffect |= (int)listEffect[i];
            }

            listEffect.Clear();
            listEffect = null;
        }

        /// <summary>
        /// Runs on each reuse. Fall triggers hide the node's model until triggered, except in
        /// editor mode. Tweens are stopped and rewound so StartTween plays them from the beginning.
        /// The animator returns to "HoldOn".
        /// </summary>
        private void OnSpawned()
        {
            isSetStartPosition = false;

            if (type == Enum_ItemTriggerType.Fall)
            {
                if (!ConstValue.isEditorModel)
                    itemNode.ShowHideModel(false);
            }

            if (tweenGroup != null)
            {
                for (int i = 0; i < tweenGroup.Count; ++i)
                {
                    tweenGroup[i].enabled = false;
                    tweenGroup[i].ResetToBeginning();
                }
            }

            ResetAnimator();
        }

        /// <summary>
        /// For the player, some types act and return without reporting the hit: Move, Fall,
        /// StartTween, Item_Jump, Item_HMove and PlayAnimation. All other types reach
        /// OnItemCollider and HideSelf. Skills are told about every type except Move. A dead-player
        /// contact is reported for every type.
        /// </summary>
        public void OnTriggerEnter(Collider colliderObj)
        {
            if (colliderObj.tag.Equals("Player"))
            {
                switch (type)
                {
                    case Enum_ItemTriggerType.Move:
                        itemNode.StartMove();
                        SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_Ball, 1f);
                        return;
                    case Enum_ItemTriggerType.Fall:
                        itemNode.StartFall_Money();
                        return;
                    case Enum_ItemTriggerType.StartTween:
                        {
                            if (tweenGroup != null)
                            {
                                for (int i = 0; i < tweenGroup.Count; ++i)
                                {
                                    tweenGroup[i].enabled = true;
                                }
                            }

                            if (itemNode.strPrefabName.Equals("ZA_Water_PaiZi"))
                                SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_BanZi);
                        }
                        return;
                    case Enum_ItemTriggerType.Eat:
                        {
                            // Only these four single effects play the eat sound here.
                            // Activity_Word nodes play it as well, checked separately below.
                            switch (itemSingleEffect)
                            {
                                case Enum_ItemSingleEffect.DoubleEnergy:
                                case Enum_ItemSingleEffect.CiTie:
                                case Enum_ItemSingleEffect.WuDi:
                                case Enum_ItemSingleEffect.JinBiShuangBei:
                                    SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_EatItem);
                                    break;
                            }
                        }

                        if (itemNode.type == Enum_ItemType.Activity_Word)
                        {
                            SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_EatItem);
                        } 
                        break;
                    case Enum_ItemTriggerType.Item_Jump:
                        //---玩家跳出
                        PlayerManager.ins.StartItemJump(this.transform);
                        SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_MoGuJump);
                        return;
                    case Enum_ItemTriggerType.Item_HMove:
                        PlayerManager.ins.StartItemHMove();
                        SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_QuanTaoKit);
                        return;
                    case Enum_ItemTriggerType.PlayAnimation:
                        PlayAnimator();
                        return;
                    case Enum_ItemTriggerType.Hurt:
                        if (itemNode.type == Enum_ItemType.Collider)
                        {
                            SoundManager.PlayerSoundEffect(Enum_SoundEffect.Player_Collider);
                        }
                        break;
                    case Enum_ItemTriggerType.InitGesture:
                        itemNode.gestureManager.InitItemGesture();
                        break;
                }
                PlayerManager.ins.OnItemCollider(itemNode, this);
                HideSelf();
            }
            else if (colliderObj.tag.Equals("HeroSkill") && type != Enum_ItemTriggerType.Move)
            {
                HeroSkill skill = colliderObj.transform.GetComponent<HeroSkill>();
                if (skill)
                {
                    skill.OnItemCollider(itemNode, this);
                }
            }
            else if (colliderObj.tag.Equals("PlayerDead"))
            {
                PlayerManager.ins.OnItemCollider(itemNode, this);
                HideSelf();
            }
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        private void PlayAnimator()
        {
            // Without an animator nothing plays. Animator types other than the two listed are also
            // ignored.
            if (animator == null)
                return;

            if (triggerAnimatorType == Enum_TriggerAnimatorType.QuanTaoShort)
            {
                animator.Play("Out");
            }
            else if (triggerAnimatorType == Enum_TriggerAnimatorType.QuanTaoLong)
            {
                animator.Play("LongOut");
                SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_QuanTaoShenChu);
            }
        }

        /// <summary>
        /// 重置动画状态
        /// </summary>
        private void ResetAnimator()
        {
            if (animator == null)
                return;

            animator.Play("HoldOn");
        }

        /// <summary>
        /// Only triggers marked isHideAfterTrigger deactivate. They register with the node first,
        /// because an inactive object cannot turn itself back on.
        /// </summary>
        private void HideSelf()
        {
            if (isHideAfterTrigger)
            {
                itemNode.listTriggerHide.Add(this);
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 当itemNode产生淡入时调用
        /// </summary>
        public void ItemFly()
        {
            // None opts out. Otherwise the node's move flag is cleared and an ItemFly component is
            // reused or added. Set runs only if the flyer is not already moving, so repeated calls
            // do not restart the flight.
            if (itemFlyAfterTrigger == Enum_ItemFlyAfterTrigger.None)
                return;

            itemNode.isStartMove = false;

            ItemFly scriptItem = itemNode.transform.GetComponent<ItemFly>();

            if (!scriptItem)
            {
                scriptItem = itemNode.gameObject.AddComponent<ItemFly>();
            }

            if (scriptItem.isMove == false)
                scriptItem.Set(Enum_ItemFlyType.FlyOutOfView, itemNode);
        }

        /// <summary>
        /// Scales the box length by the hero speed ratio and shifts the center back by half the
        /// growth, so the front edge stays fixed. Base z size 4 with center 0 and ratio 1.5 gives
        /// size 6 and center -1. The box spans -4 to 2 instead of -2 to 2.
        /// </summary>
        public void ScaleTrigger(int roleType, float heroSpeedRatio)
        {
            BoxCollider coll = this.collider as BoxCollider;

            if (isScaled == false)
            {
                v3TriggerBaseCenter = coll.center;
                v3TriggerBaseSize = coll.size;
                isScaled = true;
            }

            if (isSetStartPosition == false)
            {
                isSetStartPosition = true;
            }

            Vector3 tempSize = v3TriggerBaseSize;
            tempSize.z *= heroSpeedRatio;
            float deltaZ = tempSize.z - v3TriggerBaseSize.z;
            Vector3 tempCenter = v3TriggerBaseCenter;
            tempCenter.z -= deltaZ / 2.0f;

            coll.size = tempSize;
            coll.center = tempCenter;

        }

        /// <summary>
        /// Like ScaleTrigger, but sets an absolute z length. A base size of 4 with center 0 and a
        /// length of 10 gives a shift of 6 and a center of -3. The box spans -8 to 2 and keeps its
        /// front at 2.
        /// </summary>
        public void ScaleTriggerByValue(float length)
        {
            BoxCollider coll = this.collider as BoxCollider;

            if (isScaled == false)
            {
                v3TriggerBaseCenter = coll.center;
                v3TriggerBaseSize = coll.size;
                isScaled = true;
            }

            if (isSetStartPosition == false)
            {
                isSetStartPosition = true;
            }

            Vector3 tempSize = v3TriggerBaseSize;

            tempSize.z = length;
        
            float deltaZ = tempSize.z - v3TriggerBaseSize.z;
            Vector3 tempCenter = v3TriggerBaseCenter;
            tempCenter.z -= deltaZ / 2.0f;

            coll.size = tempSize;
            coll.center = tempCenter;
        }
    }
}
