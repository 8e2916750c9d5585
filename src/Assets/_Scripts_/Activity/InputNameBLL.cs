/*
 * Name-entry dialog for the ranking. SubmitName trims the name and removes its spaces, then
 * SubmitNameIphone rejects empty, censored or duplicate names. For a valid name it stores the name
 * in ConstValue, shows a loading view and sends action 1000. Right after sending, without waiting
 * for the reply, the name is saved to PlayerPrefs, the endless ranking opens if one is linked, and
 * the dialog destroys itself. RandomName fills the input from a list of preset names.
 */
using UnityEngine;
using dradevan.Tools;
using GameRanking.Pack;

public class InputNameBLL : MonoBehaviour{

	public UIInput input;
    PaiHangName names;
    public AccountRoot_Endless endless;
	void Start ()
    {
        names = new PaiHangName();
	}

    bool SubmitNameIphone(string str)
    {
        //首先判断是否有名字
        if(string.IsNullOrEmpty(str))
        {
            MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "名字不能为空.", null, null);

            return false;
        }
        //敏感字
        if(CensorWorldFilter.singleton().hasCensorWorld(str))
        {
            MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "用户名含有敏感词,无法使用.", null, null);
            return false;
        }

        if(PaiHangMgr.Singleton().hasSameName(str))
        {
            MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "名字重复.", null, null);
            return false;
        }
        //以上条件都符合，那么就发送消息。
        ConstValue.strPlayerName = str;
        netConnectPauseView.Singleton().show();

        // The error handler reacts only to action 1000: it records a failed first ranking send,
        // hides the loading view and unsubscribes itself.
        Net.Instance.NetErrorCallback += errorCallBack;

        System.Collections.Generic.List<object> l = Action1000.getParamLst();
            Net.Instance.Send(1000, cbSubmitNameIphone, l);

        return true;
    }

void errorCallBack(Net.eNetError nType, int actionId, string strMsg)
    {
        if (actionId != 1000)
            return ;

        NetErrorHandler.getSingleton().saveNetError(NetErrorHandler.NetErrorType.NetErrorType_FirstSendPaiHangFailed);
        netConnectPauseView.Singleton().hid();
        Net.Instance.NetErrorCallback -= errorCallBack;
    }

void cbSubmitNameIphone(object responseData)
{
    // The reply only hides the loading view and logs the server's error info.
    netConnectPauseView.Singleton().hid();
    ResponsePack submitNamePack = responseData as ResponsePack;
    dradevan.Tools.Debug.Log("cbSubmitNameIphone:" + submitNamePack.ErrorInfo);

}
    
    //点OK提交名字的响应方法
    public void SubmitName(string str)
    {
        // Trims the ends, then removes inner spaces, so " a b " becomes "ab".
        str = str.Trim();
        str = str.Replace(" ", string.Empty);

        if(!SubmitNameIphone(str))
        {
            return;
        }


        string key_KeyPlayerName = Enum_PlayerPrefsKey.KeyPlayerName.ToString();
        PlayerPrefs.SetString(key_KeyPlayerName, ConstValue.strPlayerName);
        PlayerPrefs.Save();
        if (endless != null)
        {
            endless.PaiHangBang();
        }
		Destroy(gameObject);
    }
    //点随机提交名字的响应方法
    public void RandomName()
    {
		if (input != null)
		{
            // The array length is the exclusive upper bound, giving an index into strPlayerName.
            int rand = ConstTools.RandomExceptMax(0, names.strPlayerName.Length);
            input.value = names.strPlayerName[rand];
		}
    }


    public static bool IsHaveName()
    {
        return string.IsNullOrEmpty(ConstValue.strPlayerName);
    }
}
