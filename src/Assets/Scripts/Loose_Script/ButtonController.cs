/*
 * Gives NGUI buttons a pressed look in one of two modes chosen by isOldMode. The new mode scales
 * this object or its parent to 0.9 while held. The old mode moves the button or swaps the sprite
 * on target. Start records the position and the target sprite's atlas and name, which the old mode
 * restores on release. Buttons that stay down report to a ButtonKeepingDwon on
 * obj_WindowDownParent so the rest of that group is released, and several paths forward results to
 * obj_target through SendMessage.
 */
using UnityEngine;
using dradevan.Tools;

public class ButtonController : MonoBehaviour {

	UIAtlas currentAtlas;
	string currentSpriteName;

	public GameObject target;							// 要修改的目标物体，可以是本身
	public string currSpriteName;
	public string nextSpriteName;						// 按下去是什么样的图片
	public bool isOldMode = false;						// 是否是老的模式，从java里面移植过来的
	public bool isTheFirstPngRoted = false;				// 是第一个图片旋转过来的，需要单独处理
	public bool isTheSecondPngRoted = false;			// 是第二个图片旋转过来的，需要单独处理
	public bool isActionSprite =  false;				// 有些按钮需要按下是有动作而不是换图片
	public bool isAlwaysDown = false;					// 按钮一只按下，但是不回弹，同时还有其他监测消息发出

	public GameObject obj_WindowDownParent;				// 放所有左侧按钮的窗体
	public bool isSendFunction = false;					// 是否实现触发某个函数
	public bool isWortSprite = false;					// 是否壶公印的那个按钮参数，true为按下

	public GameObject obj_target;
	public string name_target;	// 触发哪个函数
	public int A_id; // 购买物品id

	Transform transOld; // 保存一下按钮原本的位置
	Vector3 v3Old;

    public bool isScaleParent = true;

	// Use this for initialization
	void Start () {
		// Captured once; the action-sprite mode snaps back to this position on release rather than
		// undoing the offset.
		v3Old = this.gameObject.transform.localPosition;
		getCurrentAtlas(); // 获取presprite上面的图片
	}
	
	void getCurrentAtlas() {	//获取当前图片 
    UISprite sp = getSprite();// 有些按钮没有Presprite插件，直接用图片，为了适应不同的需求这里单独作处理
    if (sp == null) {
      return;
    }

    currentAtlas = sp.atlas;
    currentSpriteName = sp.spriteName;
	}

	//这样写是为了能找到，是什么图片类型
	UISprite getSprite() {
    if (target == null) {
      return null;
    }
    UISprite sp = null;
    sp = target.GetComponent<UISprite>();
    return sp;
	}

	void OnPress(bool isDown) {
		if (isDown) {
			// The click sound plays on press only, before either mode runs.
			SoundManager.PlayerSoundEffect(Enum_SoundEffect.UI_ButtonClick);
		}

    if (isOldMode) {
      PressModeOld(isDown);
    }
    else {
      PressModeNew(isDown);
    }
	}

	/// <summary>
	/// 按钮按下后的样式1
	/// </summary>
	void PressModeNew(bool isDown) {
    Transform tran = this.transform;
    if (isScaleParent) {
      tran = tran.parent;
    }

    if (tran == null) {
      return;
    }

    if (isDown)
    {
      tran.localScale = new Vector3(0.9f, 0.9f, 1);
    }
    else {
      tran.localScale = Vector3.one;
    }
	}

  /// <summary>
  /// 按下后的样式2
  /// </summary>
  void PressModeOld(bool isDown) {
    if (nextSpriteName == null)
    {
      return;
    }
    UISprite sp = getSprite();
    if (sp == null)
    {
      return;
    }

    if (isActionSprite) { // 有些按钮需要按下是有动作而不是换图片  动态改变一下按钮的atlas
      Vector3 v3 = this.transform.localPosition;
      if (isDown)
      {
        // Shifts the button 4 units left and 8 up while held, e.g. (10, 20) becomes (6, 28).
        this.transform.localPosition = new Vector3(v3.x - 4, v3.y + 8, v3.z);
      }
      else
      {
        this.transform.localPosition = v3Old;
      }
    }
    else {

      if (isAlwaysDown)
      { // 一直按下的状态，会和其他按钮联动
        if (isDown)
        {
          sp.spriteName = nextSpriteName;
        }
        else
        {
          // On release the pressed sprite stays, and the parent group then releases every other
          // button in it.
          sp.spriteName = nextSpriteName;
          if (obj_WindowDownParent != null)
          {
            obj_WindowDownParent.GetComponent<ButtonKeepingDwon>().SendMessage("KeepingDown", this.name);
          }
          if (isSendFunction && obj_target != null)
          {
            // The argument joins the child Label text and A_id with '#', e.g. "Buy#12"; this needs
            // a child named Label carrying a UILabel.
            obj_target.SendMessage(name_target, this.transform.FindChild("Label").GetComponent<UILabel>().text + "#" + A_id);
          }

          if (ConstValue.isButtonCS == true)
          {
            sp.MakePixelPerfect();
          }

        }
      }
      else
      {

        if (isDown)
        {
          // Skipping a sprite that already shows the pressed image keeps the rotation below from
          // being applied twice.
          if (sp.spriteName.Equals(nextSpriteName))
          {
            return;
          }

          sp.spriteName = nextSpriteName;

          // Rotation happens only when exactly one flag is set: first only turns -90 degrees on
          // press, second only turns +90, and release turns the opposite way so the sprite ends
          // where it began.
          if (this.isTheFirstPngRoted)
          {
            if (!this.isTheSecondPngRoted)
            {
              sp.transform.Rotate(new Vector3(0, 0, -90));
              sp.MakePixelPerfect();
            }
          }
          else if (this.isTheSecondPngRoted)
          {
            sp.transform.Rotate(new Vector3(0, 0, 90));
            sp.MakePixelPerfect();
          }
        }
        else
        {

          // Restores the atlas captured in Start before the sprite name, since the name is looked
          // up in that atlas.
          sp.atlas = currentAtlas;

          if (sp.spriteName.Equals(currentSpriteName))
          {
            return;
          }

          sp.spriteName = currentSpriteName;
          if (this.isTheFirstPngRoted)
          {
            if (!this.isTheSecondPngRoted)
            {
              sp.transform.Rotate(new Vector3(0, 0, 90));
              sp.MakePixelPerfect();
            }
          }
          else if (this.isTheSecondPngRoted)
          {
            sp.transform.Rotate(new Vector3(0, 0, -90));
            sp.MakePixelPerfect();
          }

          if (isSendFunction && obj_target != null)
          {
            // Cleared before sending, so this release message goes out once until isSendFunction
            // is set again.
            isSendFunction = false;
            obj_target.SendMessage(name_target);
          }
        }
        if (isWortSprite)
        {
          // Reached on press and release unless an early return above fired, passing the press
          // state as the argument.
          obj_target.SendMessage(name_target, isDown);
        }
      }
    }
	}
	/// <summary>
	/// Uses the public currSpriteName, not the name captured in Start, and does not touch the
	/// atlas.
	/// </summary>
	public void DownToUp() {
    UISprite sp = getSprite();
    if (sp == null)
    {
      return;
    }
    sp.spriteName = currSpriteName;

    if (ConstValue.isButtonCS == true)
    {
      sp.MakePixelPerfect();
    }
	}


  /// <summary>
  /// Shows nextSpriteName without going through OnPress, so no sound, group notification or
  /// messages are sent.
  /// </summary>
  public void UpToDown()
  {
    UISprite sp = getSprite();
    if (sp == null)
    {
      return;
    }
    sp.spriteName = nextSpriteName;

    if (ConstValue.isButtonCS == true)
    {
      sp.MakePixelPerfect();
    }
  }
}
