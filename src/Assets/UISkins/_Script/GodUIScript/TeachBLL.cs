using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using dradevan.Tools;
using System.Text;

public class TeachBLL : MonoBehaviour {
	
	public static TeachBLL ins = null;
	
	public Transform transHand;
	
	public UISprite spriteBlack;
	public UISprite spriteBlack_3D;
	private TweenAlpha tweenAlpha;
	
	public GameObject obj_3D;
	public Camera cameraSelf;
	public Camera cameraSelf_3D;
	
	public Transform transNewParent;
	
	private Enum_TeachGroup enumGroup;
	private int iCurrentStep = 0;
	
	private float fBaseBlackRate = 0.67f;
	private float fCurBlackRate = 0.67f;
	
	private List<ButtonInfo> listButtons = new List<ButtonInfo>();
	
	private TweenAlpha tweenAlpha_3D;
	TeachInfo.TeachType enumTeachType;
	
	private int iGiveMoneyNum;	//发放金币

	void Awake () {
		tweenAlpha = spriteBlack.GetComponent<TweenAlpha>();
		tweenAlpha_3D = spriteBlack_3D.GetComponent<TweenAlpha>();
		
		float baseAlpha = 1.0f/255.0f;
		Color tempColor3D = spriteBlack_3D.color;
		tempColor3D.a = baseAlpha;
		spriteBlack_3D.color = tempColor3D;
	}
	
	void Start() {
		ins = this;
		ConstValue.isUITeachModel = true;
	}
	
	void OnDestroy(){
		ins = null;
		ConstValue.isUITeachModel = false;
	}
	
	/// <summary>
	/// 显示新手教程流程-从步骤0开始
	/// </summary>
	/// <param name="group">组.</param>
	public static void ShowTeach(Enum_TeachGroup group){
		Transform trans = null;
		if(ins != null){
			trans = ins.transform;
		}
		else{
			trans = ConstTools.NewPrefab(Enum_PrefabName.TeachRoot.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
		}
		
		if(trans != null){
			TeachBLL teach = trans.GetComponent<TeachBLL>();
			if(teach != null){
				bool isShow = teach.ShowTeach(group,0);
				if(isShow){
					teach.ShowHideHand(false);
					teach.ShowHideBlack(false);
				}
			}
		}
	}
	
	public static void Teach_PreShow(){
		Transform trans = ConstTools.NewPrefab(Enum_PrefabName.TeachRoot.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
		if(trans != null){
			TeachBLL teach = trans.GetComponent<TeachBLL>();
			ins = teach;
			teach.spriteBlack.alpha = 1 / 255f;
		}
	}
	
	/// <summary>
	/// 显示新手教程流程-步骤自己指定
	/// </summary>
	/// <param name="group">组.</param>
	/// <param name="step">步骤.</param>
	public static void ShowTeach_AtStep(Enum_TeachGroup group, int step){
		Transform trans = null;
		if(ins != null){
			trans = ins.transform;
		}
		else{
			trans = ConstTools.NewPrefab(Enum_PrefabName.TeachRoot.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
		}
		
		if(trans != null){
			TeachBLL teach = trans.GetComponent<TeachBLL>();
			if(teach != null){
				bool isShow = teach.ShowTeach(group,step);
				if(isShow){
					teach.ShowHideHand(false);
					teach.ShowHideBlack(false);
				}
			}
		}
	}
	
	//显示教程组 步骤
	private bool ShowTeach(Enum_TeachGroup group, int step){
		enumGroup = group;
		iCurrentStep = step;
		
		TeachInfo[] targets = FindObjectsOfType<TeachInfo>();
		if(targets != null && targets.Length > 0){
			List<TeachInfo> newList = new List<TeachInfo>();
			newList.AddRange(targets);
			TeachInfo target = newList.FirstOrDefault(node => (node.group == group && node.step == step));
			if(target != null){
				//set Teach Type
				enumTeachType = target.type;
				
				switch(target.type){
				case TeachInfo.TeachType.GiveMoney:
					iGiveMoneyNum = target.iGiveMoneyNum;
					string[] strs = target.strGiveMoneyInfo.Split('|');
					if(strs.Length != 2)	return false;
					
					StringBuilder sBuilder = new StringBuilder();
					sBuilder.Append(strs[0]);
					sBuilder.Append("\n");
					sBuilder.Append(strs[1]);
					sBuilder.Append(target.iGiveMoneyNum);
					MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, sBuilder.ToString(), NextStep);
					break;
				case TeachInfo.TeachType.Button:
					if(target.iBlackRate != 0){
						fCurBlackRate = (target.iBlackRate / 255.0f);
					}
					
					StartTween();
					StartCoroutine(MoveButton(target));
					break;
				case TeachInfo.TeachType.Dialog:
					MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, target.strGiveMoneyInfo, NextStep);
					break;
				case TeachInfo.TeachType.Button_3D:
					ShowHide3DCamera(true);
					spriteBlack.gameObject.SetActive(false);
					StartTween_3D();
					StartCoroutine(MoveButton_3D(target));
					break;
				}
				
				return true;
			}else{
				SetbackButtons();
				DestroyImmediate(this.gameObject);
			}
		}
		else{
			#if UNITY_EDITOR
			Debug.LogWarning("No Target In This Scene");
			#endif
		}
		
		return false;
	}
	
	private IEnumerator MoveButton(TeachInfo target){
		yield return new WaitForSeconds(1f);
		ButtonInfo info;
		info.objButton = target.gameObject;
		info.position = target.transform.position;
		info.transParent = target.transform.parent;
		listButtons.Add(info);
		
		//转换原物体位置
		Vector3 screenPos = target.cameraSelf.WorldToScreenPoint(target.transform.position);
		Vector3 newWorldPos = cameraSelf.ScreenToWorldPoint(screenPos);
		target.transform.parent = transNewParent;
		target.transform.position = newWorldPos;
		target.gameObject.SetActive(false);
		target.gameObject.SetActive(true);
		
		//设置新物体位置
		Vector3 offset = new Vector3();
		Vector3 rotate = new Vector3();
		
		switch(target.handType){
		case TeachInfo.HandOffsetType.Base:
			offset.Set(88, -16, 0);
			rotate.Set(0,0,40);
			break;
		case TeachInfo.HandOffsetType.PlayerSet:
			offset = target.v3HandOffset;
			rotate.x = target.v3HandRotate.x; rotate.y = target.v3HandRotate.y; rotate.z = target.v3HandRotate.z;
			break;
		}
		
		ShowHideHand(true);
		offset = offset + target.transform.localPosition;
		transHand.transform.localPosition = offset;
		transHand.transform.eulerAngles = rotate;
		
		if(target.objNeedShow != null && target.objNeedShow.Count > 0){
			foreach (GameObject objOther in target.objNeedShow) {
				MoveObject(objOther,target.cameraSelf);
			}
		}
	}
	
	private void MoveObject(GameObject objOther, Camera cameraTarget){
		ButtonInfo info = new ButtonInfo();
		info.objButton = objOther;
		info.position = objOther.transform.position;
		info.transParent = objOther.transform.parent;
		listButtons.Add(info);
		
		//转换原物体位置
		Vector3 screenPos = cameraTarget.WorldToScreenPoint(objOther.transform.position);
		Vector3 newWorldPos = cameraSelf.ScreenToWorldPoint(screenPos);
		objOther.transform.parent = transNewParent;
		objOther.transform.position = newWorldPos;
		objOther.SetActive(false);
		objOther.SetActive(true);
	}

	private IEnumerator MoveButton_3D(TeachInfo target){
		yield return new WaitForSeconds(1f);
		ButtonInfo info;
		info.objButton = target.gameObject;
		info.position = target.transform.position;
		info.transParent = target.transform.parent;
		listButtons.Add(info);
		
		cameraSelf_3D.fieldOfView = target.cameraSelf.fieldOfView;
		cameraSelf_3D.rect = target.cameraSelf.rect;
		
		//转换原物体位置
		Vector3 oldWorldPos = target.transform.position;
		Vector3 screenPos = target.cameraSelf.WorldToScreenPoint(target.transform.position);
		Vector3 newWorldPos = cameraSelf_3D.ScreenToWorldPoint(screenPos);
		target.transform.parent = transNewParent;
		target.transform.position = newWorldPos;
		target.gameObject.SetActive(false);
		target.gameObject.SetActive(true);
		
		//设置新物体位置
		Vector3 offset = new Vector3();
		Vector3 rotate = new Vector3();
		
		switch(target.handType){
		case TeachInfo.HandOffsetType.Base:
			offset.Set(88, -16, 0);
			rotate.Set(0,0,40);
			break;
		case TeachInfo.HandOffsetType.PlayerSet:
			offset = target.v3HandOffset;
			rotate.x = target.v3HandRotate.x; rotate.y = target.v3HandRotate.y; rotate.z = target.v3HandRotate.z;
			break;
		}
		
		ShowHideHand(true);
		transHand.transform.localPosition = offset;
		transHand.transform.eulerAngles = rotate;
	}
	
	private void SetbackButtons(){
		fCurBlackRate = fBaseBlackRate;
		
		GameObject oldParent = null;
		for (int i = listButtons.Count-1; i >= 0; i--) {
			oldParent = listButtons[i].objButton;
			if(listButtons[i].transParent != null){
				oldParent.transform.parent = listButtons[i].transParent;
				oldParent.transform.position = listButtons[i].position;
				
				#region old operate
				bool tempActive = oldParent.activeSelf;
				oldParent.SetActive(false);
				oldParent.SetActive(tempActive);
				#endregion
			}
			else{
				DestroyObject(oldParent);
			}
			
			listButtons.RemoveAt(i);
		}
	}
	
	private void ShowHideHand(bool show){
		transHand.gameObject.SetActive(show);
	}
	
	private void ResetTween(){
		if(tweenAlpha != null){
			tweenAlpha.enabled = false;
			TweenAlpha.Begin(tweenAlpha.gameObject, 0.5f, 0);
			tweenAlpha.from = 0.1f;
			tweenAlpha.to =  fCurBlackRate;
		}
	}
	private void StartTween(){
		ResetTween();
		tweenAlpha.enabled = true;
	}
	private void StartTween_3D(){
		if(tweenAlpha_3D != null){
			TweenAlpha.Begin(tweenAlpha_3D.gameObject, 0.5f, 0);
			tweenAlpha_3D.from = 0.1f;
			tweenAlpha_3D.to =  fCurBlackRate;
		}
	}
	
	private void ShowHideBlack(bool show){
		float rate = show ? (170.0f/255.0f) : (1.0f/255.0f);
		Color tempColor = spriteBlack.color;
		tempColor.a = rate;
		spriteBlack.color = tempColor;
	}
	
	private void ShowHide3DCamera(bool show){
		if(show){
			obj_3D.SetActive(true);
		}
		else{
			obj_3D.SetActive(false);
		}
	}
	
	public void NextStep(){
		switch(enumTeachType){
		case TeachInfo.TeachType.GiveMoney:
			GodBLL.publicData.JinBi_Add(iGiveMoneyNum);
			
			if(GodBLL.ins.anchorRT != null)	GodBLL.ins.anchorRT.DrawJinBi();
			break;
		default:
			break;
		}
		
		iCurrentStep++;
		
		SetbackButtons();
		if(spriteBlack.gameObject.activeSelf == false) spriteBlack.gameObject.SetActive(true);
		
		ShowHideHand(false);
		ShowHideBlack(false);
		
		ShowHide3DCamera(false);
		
		ShowTeach(enumGroup, iCurrentStep);
	}

	public static IEnumerator NextStep_NextUpdate(){
		yield return 1;
		if(ins != null) ins.NextStep();
	}
	
	/// <summary>
	/// 移动到下一步
	/// </summary>
	/// <returns>The step_ show teach.</returns>
	/// <param name="group">Group.</param>
	public static IEnumerator NextStep_ShowTeach(Enum_TeachGroup group){
		yield return 1;
		ShowTeach(group);
	}
}
