/*
 * Drives the start-up loading screen one step per frame. Each Update adds 2 to a counter that
 * serves as the progress percent, the label value and the trigger for staged GodBLL set-up calls
 * at fixed values. Spreading the loads over separate frames keeps any single frame short. At 100,
 * it releases the background texture, sets normal time scale and removes itself.
 */
using UnityEngine;

public class StartLoadingBLL : MonoBehaviour
{

    public UISprite spriteLoading;
    public Transform transRole;
    public NumToSprite_CS numToSprite_CS;

    public UITexture texture;

    private int iIndex;
    private int iLoadingStep = 2;
    private float fRoleOffsetX;
    private float x = -258f;

    private int numSprite;

    private Transform transStage;

    void Start()
    {
    }

    void Update()
    {
        // Because the step is 2, iIndex takes only even values (2, 4, … 100), so every case below
        // must be even to ever run. Changing the step would silently skip cases.
        iIndex += iLoadingStep;
        spriteLoading.fillAmount = (float)iIndex / 100;

        // The fill from 0 to 1 is scaled by 455, which moves the role marker from x -258 at 0% to
        // 197 at 100%.
        fRoleOffsetX = spriteLoading.fillAmount * 455;
        transRole.localPosition = new Vector3(x + fRoleOffsetX, 0, 0);

        numSprite = iIndex;

        // The shown number is capped at 99, so 100 is never displayed before the object is
        // removed.
        if (numSprite > 99)
        {
            numSprite = 99;
        }
        numToSprite_CS.SetNum_NormalOrder(numSprite, NumToSprite_CS.Enum_NumNameType._g);

        // The order matters: InitAwake at 10 runs before InitStart at 20, then stage and role
        // resources load, and StartGame runs at 96. Only one case runs per frame.
        switch (iIndex)
        {
            case 10:
                GodBLL.ins.InitAwake();
                break;
            case 20:
                GodBLL.ins.InitStart();
                break;
            case 30:
                GodBLL.ins.LoadRes_SelectStage(0);
                break;
            case 40:
                GodBLL.ins.LoadRes_SelectStage(1);
                break;
            case 50:
                GodBLL.ins.LoadRes_SelectStage(2);
                break;
            case 60:
                break;
            case 74:
                GodBLL.ins.LoadRes_Role(0);
                break;
            case 80:
                GodBLL.ins.LoadRes_Role(1);
                break;
            case 84:
                GodBLL.ins.LoadRes_Role(2);
                break;
            case 78:
                break;
            case 90:
                GodBLL.ins.LoadRes_Role(3);
                break;
            case 96:
                GodBLL.ins.StartGame();
                break;
            case 100:
                if (texture != null)
                {
                    // This releases the material and texture assets from memory, and the reference
                    // is then dropped.
                    Resources.UnloadAsset(texture.material);
                    Resources.UnloadAsset(texture.mainTexture);
                    texture = null;
                }
                Time.timeScale = 1.0f;
                // DestroyImmediate removes the object at once, so no further Update runs after
                // 100.
                DestroyImmediate(this.gameObject);
                break;
        }
    }
}
