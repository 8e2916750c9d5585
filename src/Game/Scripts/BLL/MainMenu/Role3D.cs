/*
 * Keeps one hero model as a child of this object for menu screens. ShowCharacter destroys any
 * previous model and loads a prefab by form name, or the base role prefab when the form is
 * EnumLength. It then sets the model's Animator to VictoryShow. transRole is the only shared
 * state: RotateTheRole needs a model to be loaded first, while GetCharacterPos and
 * ChangeRoleAction also work when none is loaded.
 */
using UnityEngine;
using dradevan.Tools;

/// <summary>
/// 界面里展示的3D冲客：换模型、旋转、播放展示动作
/// </summary>
public class Role3D : MonoBehaviour
{
    private Transform transRole;

    /// <summary>
    /// 显示当前使用的冲客
    /// </summary>
    public void ShowCharacter()
    {
        ShowCharacter((int)GodBLL.formType_NSNS);
    }

    public void ShowCharacter(int iForm)
    {
        if (transRole != null)
        {
            // Destroy takes effect at the end of the frame, so the old and new models coexist
            // briefly.
            Destroy(transRole.gameObject);
        }
        // EnumLength means no form is selected. The base role prefab carries a Rigidbody and a
        // PlayerManager, so gravity is switched off to keep it from falling, and isLoadInGame and
        // the run speed are reset.
        if (iForm == (int)RoleData.NSNS_FormType.EnumLength)
        {
            // 没有冲客时是主角本身 (同 GameMainBLL.LoadHero), 只做展示 (同 GameMainBLL.CreateOneViewer)
            transRole = ConstTools.LoadNewPrefab("Role_" + GodBLL.roleType_NSNS, Enum_PrefabType.Hero, transform);
            transRole.GetComponent<Rigidbody>().useGravity = false;
            PlayerManager player = transRole.GetComponent<PlayerManager>();
            player.isLoadInGame = false;
            player.fRunSpeed_Cur = 0;
        }
        else
        {
            transRole = ConstTools.LoadNewPrefab("Role_" + ((RoleData.NSNS_FormType)iForm).ToString(), Enum_PrefabType.Hero, transform);
        }
        ChangeRoleAction();
    }

    public void RotateTheRole(float fRotate)
    {
        // Sets an absolute yaw in degrees rather than adding to the current one. ShowCharacter
        // must have loaded a model first.
        transRole.localEulerAngles = new Vector3(0, fRotate, 0);
    }

    public Vector3 GetCharacterPos()
    {
        // Falls back to this object's own position when no model exists.
        return transRole != null ? transRole.position : transform.position;
    }

    /// <summary>
    /// 解锁成功的特效
    /// </summary>
    public void LoadUnlockRoleEffect()
    {
        ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_Unlocksuccess.ToString(), transform);
    }

    /// <summary>
    /// 播放展示动作
    /// </summary>
    public void ChangeRoleAction()
    {
        if (transRole == null) return;
        // Searches the model's children, so the Animator may sit on a nested object. Models
        // without an Animator are left as they are.
        Animator animator = transRole.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetInteger("iAnimatorState", (int)Enum_PlayerAnimatorState.VictoryShow);
        }
    }
}
