using UnityEngine;
using dradevan.Tools;

public class LG_HM_Imp : OC2UCallBackBase {

	#if UNITY_IPHONE
	
	void Awake() {

		defaultAction();
	}

    /// <summary>
    /// 注册需要监听的各回调 
    /// </summary>
	void defaultAction() {

		register ("CB_AndInitFinishCallbackBlock");
        register ("CB_OKLogoutCallbackBlock");
        register ("CB_OKLeavePlatformCallbackBlock");
        register ("CB_AndLoginFinishCallbackBlock");
        register ("CB_AndPayFinishCallBack");
	}


	public void CB_AndInitFinishCallbackBlock(string param)
	{
    	Debug.Log ("CB_AndInitFinishCallbackBlock callback");
    	OC2UCallBackBase.dic ["CB_AndInitFinishCallbackBlock"] (param);
	}

    public void CB_OKLogoutCallbackBlock(string param)
    {
        Debug.Log("CB_OKLogoutCallbackBlock callback");
        OC2UCallBackBase.dic["CB_OKLogoutCallbackBlock"] (param);
    }

    public void CB_OKLeavePlatformCallbackBlock(string param)
    {
        Debug.Log("CB_OKLeavePlatformCallbackBlock callback");
        OC2UCallBackBase.dic["CB_OKLeavePlatformCallbackBlock"](param);
    }

    public void CB_AndLoginFinishCallbackBlock(string param)
    {
        Debug.Log("CB_AndLoginFinishCallbackBlock callback");
        OC2UCallBackBase.dic["CB_AndLoginFinishCallbackBlock"] (param);
    }

    public void CB_AndPayFinishCallBack(string param)
    {
        Debug.Log("CB_AndPayFinishCallBack callback");
        OC2UCallBackBase.dic["CB_AndPayFinishCallBack"] (param);
    }

    #endif
}
