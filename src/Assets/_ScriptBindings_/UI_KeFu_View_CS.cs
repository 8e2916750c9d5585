/*
 * Customer service panel that joins its fixed contact lines into one label text at start and
 * destroys itself on the close click.
 */
using UnityEngine;
using dradevan.Tools;

public class UI_KeFu_View_CS : MonoBehaviour 
{
	public UILabel label_text;

    string[] textKeFu = new string[]
    {
        "如遇到任何计费问题或游戏中的错误",
        "请联系客服，我们会帮助您解决",
        "[00ffff](建议优先使用QQ或邮件形式发送\n客服电话比较繁忙，联系方式如下)[-]",
        "客服QQ：100000001",
        "客服邮箱：service@studio.example",
        "官方QQ群：100000002",
        "客服电话：010-00000000[00ffff](9:00-18:00)[-]",
        "感谢您支持我们的运营团队"
    };
	// Use this for initialization
	void Start () 
    {
        // Every line gets a trailing newline, the last one included, and the NGUI colour tags
        // inside the lines pass through unchanged.
        string strText = string.Empty;
        for (int i = 0; i < textKeFu.Length;i++ )
        {
            strText += textKeFu[i] + "\n";
        }
        label_text.text = strText;
	}
	
	public void Click_X()
	{
		if (gameObject != null)
		{
			Destroy(gameObject);
		}
	}
}
