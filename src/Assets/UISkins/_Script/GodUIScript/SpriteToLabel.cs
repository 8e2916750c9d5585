/*
 * Swaps a UISprite for a generated price label. Awake runs Init, which keeps an existing UILabel
 * when the object has no UISprite, or else adds a hidden outlined UILabel using GodBLL.ins.font.
 * Change fills the label and hides the sprite. It runs from Start when isRunOnStart is set, or
 * from Set after Set stores new values. SetShowHide shows the sprite again, hides the label and
 * disables this component.
 */
using UnityEngine;
using System.Text;

public class SpriteToLabel : MonoBehaviour {
	
	public enum EnumLabelType{
		元购买 = 1,
		元升级 = 2,
		元满级 = 3,
		元复活 = 4,
	}
	
	private UISprite sprite;
	private UILabel label;
	public SomeCode.Enum_PayCodeType payCode = SomeCode.Enum_PayCodeType.None;
	public bool isRunOnStart;
	public bool isConnectPayCode;
	
	public EnumLabelType labelType = EnumLabelType.元购买;
	public int fontSize = 36;
	
	private SpriteToLabel spriteToLabel;
	
	void Awake(){
		spriteToLabel = gameObject.GetComponent<SpriteToLabel>();
		Init();
	}
	void Start(){		
		if(isRunOnStart) Change();
	}
	
	void Init(){
		sprite = GetComponent<UISprite>();
		if(sprite == null)	label = GetComponent<UILabel>();
		else{
			label = gameObject.AddComponent<UILabel>();
			label.bitmapFont = GodBLL.ins.font;
			label.effectStyle = UILabel.Effect.Outline;
			label.overflowMethod = UILabel.Overflow.ResizeFreely;
			label.fontSize = fontSize;
			label.depth = 60;
			label.enabled = false;
		}
	}
	
	public void SetShowHide(){
		sprite.enabled = true;
		if(label != null)	label.enabled = false;
		spriteToLabel.enabled = false;
	}
	
	public void Set(EnumLabelType type, SomeCode.Enum_PayCodeType payCode, int fontSize){
		this.labelType = type;
		this.payCode = payCode;
		this.fontSize = fontSize;
		Change();
	}
	
	private void Change(){
		if(!GodBLL.isShowPrice)	return;
		
		if(sprite != null)	sprite.enabled = false;
		if(label != null){
			label.enabled = true;
			
			StringBuilder strLabelText = new StringBuilder();
			int iPriceOfPayCode = SomeCode.GetPrice(payCode);
			string strPriceOfPayCode = iPriceOfPayCode.ToString();
			// Only for the 体验礼包 code, and only when AndroidManager.ins exists with a SIM type
			// other than CTCC, the price is shown divided by ten, e.g. 5 becomes "0.5"; otherwise
			// the integer text is kept.
			if(payCode == SomeCode.Enum_PayCodeType.体验礼包 && AndroidManager.ins != null && AndroidManager.ins.enumSimType != AndroidManager.Enum_SimType.CTCC){
				strPriceOfPayCode = (iPriceOfPayCode/10f).ToString();
			}
			if(isConnectPayCode == true){
				strLabelText.Append(strPriceOfPayCode);
				strLabelText.Append(labelType.ToString());
				strLabelText.Append("\n");
				strLabelText.Append(payCode.ToString());
			}
			else{
				strLabelText.Append(strPriceOfPayCode);
				strLabelText.Append(labelType.ToString());
			}
			label.text = strLabelText.ToString();
		}
	}
}
