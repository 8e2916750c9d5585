/*
 * Plays a story screen. It reads the story index from PlayerPrefs, shows text from column 0 of
 * Text.arrStory with a typing effect, and optionally shows a hero or boss model whose ID comes
 * from column 1. Awake records progress so IsShowStory will not offer the same story again. The
 * typing chain ShowWord and CountColorWord advance one shared counter, iShowWordNum, and Skip or
 * the end of the text calls ShowOver. Quit then routes to the next screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dradevan.Tools;

public class StoryBLL : MonoBehaviour
{
	public GameObject objLabelInfo;
	public GameObject objButtonQuit;
	public UILabel labelText;

    public float fTimePerWord = 0.5f;

	private string strWord = string.Empty;

    private bool isShowOver; //展示完毕

    private int iShowWordNum; //展示字数

    private bool isWordLock; //颜色开始结束标识（不计算字数）

    private char[] arrChars; //处理[ffffff]xxxxxx[-]的字符

	public GameObject obj3D_parent;

	public float fAnimatorCircle = 1f;

	private int iStoryIndex;

	public Transform transTextOffset;
	public Transform transButtonOffset;

	public Transform transBossTextOffset;
	public Transform transBossButtonOffset;

	public UILabel labelButtonText;
	public UISprite spriteHeroName;

	private bool isGoToSelectHero;

	public int iTestIndex;

	private void Awake()
    {
		objButtonQuit.SetActive(false);
		objLabelInfo.SetActive(true);
        isShowOver = false;
        iShowWordNum = 0;

		string strKey = Enum_PlayerPrefsKey.KeyStoryIndex.ToString();
		// GetInt returns 0 for a missing key, so this relies on IsShowStory having confirmed that
		// a valid index is stored.
		iStoryIndex = PlayerPrefs.GetInt(strKey);
        strWord = Text.arrStory[iStoryIndex, 0];

		//记录
		{
			// Setting the index to -1 makes IsShowStory return false until a new index is stored.
			// The saved maximum also makes it reject any later index at or below this one; for
			// example, after story 2, index 1 or 2 is refused and 3 is accepted.
			PlayerPrefs.SetInt(strKey, -1);

			PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStoryMaxStageIndex.ToString(), iStoryIndex);

			PlayerPrefs.Save();
		}
        arrChars = strWord.ToCharArray();
    }

    void Start()
    {
		int iCharacterID = -1;

		string strPlayerID = Text.arrStory[iStoryIndex, 1];

		if(!string.IsNullOrEmpty(strPlayerID))
        {
            GodBLL.SetRenderSetting(Enum_RenderSetting.CitySunny);
			iCharacterID = int.Parse(strPlayerID);
			// IDs under 100 are bosses and higher ones are heroes, and % 100 gives the model
			// number. For example, 105 shows hero 5 and 1 shows boss 1.
			bool bBoss = iCharacterID < 100;

            ShowCharacter(iCharacterID % 100, bBoss);
			if(bBoss)
            {
				//do nothing
            }
            else
            {
				labelText.fontSize = 50;
				labelText.pivot = UIWidget.Pivot.Center;
				labelButtonText.text = "去解锁";
                spriteHeroName.gameObject.SetActive(true);

				// Starting at the last character means the first ShowWord shows all but one
				// character, then the next step reaches the length and ShowOver shows the whole
				// text. The hero text therefore completes after one fTimePerWord.
				iShowWordNum = arrChars.Length - 1;
				isGoToSelectHero = true;

                SoundManager.PlaySoundBack(Enum_SoundBack.Back_Menu);
            }

			// Both the hero and boss paths use the boss offsets for the text and button whenever a
			// character ID is present.
			transTextOffset.localPosition = transBossTextOffset.localPosition;
            transButtonOffset.localPosition = transBossButtonOffset.localPosition;
        }

        StartCoroutine(ShowWord());
    }

    /// <summary>
    /// Advances the counter so a shown prefix never ends inside a colour tag. For "[ff0000]ab",
    /// starting at 0, the first loop stops at 8, just past the ']'. The space loop also moves one
    /// past the first non-space character; for "a  b" at 1 it ends at 4, so the gap and the b
    /// appear in one step.
    /// </summary>
    private void CountColorWord()
    {
        if (arrChars[iShowWordNum] == '[')
        {
            isWordLock = true;
            while (isWordLock)
            {
                if (iShowWordNum >= arrChars.Length || arrChars[iShowWordNum] == ']')
                {
                    isWordLock = false;
                }

                iShowWordNum++;
            }
        }

        // The bounds check is needed because the tag loop can leave the counter at the array
        // length.
        if (iShowWordNum < arrChars.Length && arrChars[iShowWordNum] == ' ')
        {
            isWordLock = true;
            while (isWordLock)
            {
                if (iShowWordNum >= arrChars.Length || arrChars[iShowWordNum] != ' ')
                {
                    isWordLock = false;
                }

                iShowWordNum++;
            }
        }
    }

    /// <summary>
    /// Each step shows the first iShowWordNum characters, waits fTimePerWord, advances one, and
    /// starts a fresh coroutine until the counter reaches the text length.
    /// </summary>
    IEnumerator ShowWord()
    {
        if (!isShowOver)
        {
            CountColorWord();
            labelText.text = strWord.Substring(0, iShowWordNum);
        }

        yield return new WaitForSeconds(fTimePerWord);

        iShowWordNum++;

        if (iShowWordNum < strWord.Length)
        {
            StartCoroutine(ShowWord());
        }
        else
        {
            ShowOver();
        }
    }

    void ShowOver()
    {
        isShowOver = true;
        // This stops the pending typing step when Skip ends early. The boss animation runs through
        // InvokeRepeating, not a coroutine, so it keeps going.
        StopAllCoroutines();

        labelText.text = strWord;

        objButtonQuit.SetActive(true);
		objLabelInfo.SetActive(false);
	}

	public void Skip()
	{
        if (isShowOver)
        {
            return;
        }

        ShowOver();
	}

	public void Quit()
	{
        // There are three routes: a hero-unlock story goes to the main menu with a teaching step,
        // a first run goes to role selection, and any other run goes to stage selection.
        if(isGoToSelectHero)
        {
            GodBLL.viewButtom = Enum_viewButtom.DouShi;
            ConstValue.isAccountBack = false;
            GodBLL.ins.OtherViewReturnMianMenu();
            GodBLL.roleType = RoleData.RoleType.GuangHuiShen;

            // The coroutine is hosted on GodBLL.ins because this object is destroyed just below,
            // and destroying it would stop coroutines started on it.
            GodBLL.ins.StartCoroutine(TeachBLL.NextStep_ShowTeach(Enum_TeachGroup.UnlockFensi_Account));
        }
        else if (!PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeySelectRoleFirst.ToString())) // 第一次: 先选主角, 选好了再选关
        {
            ConstTools.NewPrefab(Enum_PrefabName.SelectRoleRoot_33.ToString());
        }
        else
        {
            GodBLL.GoToSelectStageUI();
        }

        DestroyImmediate(this.gameObject);
	}

	public static bool IsShowStory ()
	{
        int iStoryIndex = 0;

        string strKeyIndex = Enum_PlayerPrefsKey.KeyStoryIndex.ToString();
        string strKeyMaxStageIndex = Enum_PlayerPrefsKey.KeyStoryMaxStageIndex.ToString();

        // Returns true only if an index is stored, it exceeds any stored maximum, it lies within
        // the story table, and its text is non-empty. For example, index 3 with maximum 2 passes,
        // while -1 fails the range check.
        if (PlayerPrefs.HasKey(strKeyIndex))
        {
            iStoryIndex = PlayerPrefs.GetInt(strKeyIndex);

			if (PlayerPrefs.HasKey(strKeyMaxStageIndex))
			{
				int iStoryMaxStageIndex = PlayerPrefs.GetInt(strKeyMaxStageIndex);

                if(iStoryIndex <= iStoryMaxStageIndex)
				{
					return false;
				}
			}

            if (iStoryIndex >= 0 && 
				iStoryIndex < Text.arrStory.GetLength(0) && 
				!string.IsNullOrEmpty(Text.arrStory[iStoryIndex, 0]))
            {
                return true;
            }
        }

        return false;
    }

	//展示者
	public void ShowCharacter(int iCharacterID, bool bBoss)
	{
		if (!bBoss)
		{
			ShowHero(iCharacterID);
		}
		else
		{
			ShowBoss(iCharacterID);
		}
	}

	//展示英雄
	void ShowHero(int iCharacterID)
	{
		string strHeroName = "Hero";
		strHeroName += iCharacterID;

		// The path is built from the ID, for example "Prefabs/Hero/Hero5". If no prefab is found,
		// no model is shown.
		GameObject gameObj = Resources.Load("Prefabs/Hero/" + strHeroName) as GameObject;

		if (gameObj)
		{
			GameObject heroObj = Instantiate(gameObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

			heroObj.transform.parent = obj3D_parent.transform;

			heroObj.name = strHeroName;

			heroObj.transform.localPosition = new Vector3(0f, 0.3f, 0f);
			heroObj.transform.localRotation = Quaternion.identity;

			// Turning off camera control, freezing the body and disabling gravity keep the model
			// in place for the show animation.
			heroObj.GetComponent<PlayerCamera>().enabled = false;

			Rigidbody body = heroObj.GetComponent<Rigidbody>();
			body.constraints = RigidbodyConstraints.FreezeAll;

			PlayerManager heroManager = heroObj.GetComponent<PlayerManager>();
			heroManager.isLoadInGame = false;
			heroManager.fRunSpeed_Cur = 0f;
			heroManager.ShowStart();
			heroManager.AnimatorHeroShow();

			heroObj.transform.rigidbody.useGravity = false;
		}
	}

	string GetBossName_ByID(int iBossID)
    {
        switch(iBossID)
        {
        case 0:
            return "Boss_ZhutianTongzi";
        case 1:
            return "Boss_DuMoJiang";
        }

        dradevan.Tools.Debug.LogError("剧情中没有id为" + iBossID + "的boss");
        return null;
    }

	//展示boss
	void ShowBoss(int iCharacterID)
	{
		string strBossName = GetBossName_ByID(iCharacterID);

		GameObject gameObj = Resources.Load("Prefabs/Item/" + strBossName) as GameObject;

		if (gameObj)
		{
			GameObject heroObj = Instantiate(gameObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

			heroObj.transform.parent = obj3D_parent.transform;

			heroObj.name = strBossName;

			heroObj.transform.localPosition = Vector3.zero;
			heroObj.transform.localRotation = Quaternion.identity;
			heroObj.transform.Rotate(Vector3.up, 180);

            heroObj.transform.localScale = new Vector3(.5714286f, .5714286f, .5714286f);

			BasicBoss basicBoss = heroObj.GetComponent<BasicBoss>();
			basicBoss.bShowInStory = true;
            // Re-sends the bossShow state every fAnimatorCircle seconds, with the first call after
            // one period, through the static BasicBoss.ins.
            InvokeRepeating("BossAnimatorRepeat", fAnimatorCircle, fAnimatorCircle);
        }
	}

    /// <summary>
    /// boss动画导致bug
    /// </summary>
    void BossAnimatorRepeat()
    {
        if(BasicBoss.ins != null)
        {
            BasicBoss.ins.ChangeAnimator(Enum_BossAnimatorState.bossShow);
        }
    }
}
