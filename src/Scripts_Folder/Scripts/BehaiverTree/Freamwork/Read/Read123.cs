/*
 * Loads a .btb text table from StreamingAssets/Xml and hands it to a caller's delegate as a string
 * grid. ReadBTB builds the path and starts the LoadData coroutine on GodBLL.ins. LoadData fetches
 * the bytes with WWW, and ReadData decodes them as UTF-8, splits rows on '|' and columns on '#',
 * and calls the delegate once. The data arrives only after ReadBTB has already returned.
 */
using System;
using System.Collections;
using System.Text;

using UnityEngine;

//自定义读取.btb文件机制
public class Read123 
{
	public static char cut_1 = '#';//主要分割符
	public static char cut_2 = '|';//次要分割符

	//取得【.btb文件】的路径并返回
	//----------------------------
	public static string GetDiffrentAppPath(string fileName)
	{
		string path = string.Empty;

		path = System.IO.Path.Combine(Application.streamingAssetsPath, "Xml");
		// For example, fileName "Hero" gives streamingAssetsPath/Xml/Hero.btb.
		path = System.IO.Path.Combine(path, fileName);
		path += ".btb";

		return path;
	}

	//传入【.btb文件】路径和数据委托，进行读取并将数据通过传入的委托传递出去
	//--使用并测试没有问题-20121109  23:25---
	public delegate void SetData(string[,] data, Read_Data_33.Enum_ReadType type);
	public static void ReadBTB(string fileName, SetData deleSetData, Read_Data_33.Enum_ReadType type)
	{
		//调用 传入的“文件名”拼接到该执行程序文件存放路径中
		string path = GetDiffrentAppPath(fileName);

		GodBLL.ins.StartCoroutine(LoadData(path, deleSetData, type));
	}

	//协成异步操作btb文件
	private static IEnumerator LoadData(string path, SetData deleSetData, Read_Data_33.Enum_ReadType type)
	{
		WWW www = new WWW(path);
		yield return www;

		// Missing or empty data is only logged, and the delegate is then never called.
		if (www.bytes == null || www.bytes.Length == 0) {
			dradevan.Tools.Debug.LogError("Can not read bytes");
		} else {
			dradevan.Tools.Debug.LogError("Load bytes length is " + www.bytes.Length);
			byte[] arrData = www.bytes;
			
			ReadData(arrData, deleSetData, type);
		}
	}

	private static void ReadData(byte[] bArray, SetData deleSetData, Read_Data_33.Enum_ReadType type)
	{
		string[,] str_line_arr = null;//一行行
		string str_datas_array = string.Empty;

		
		str_datas_array = UTF8ByteArrayToString(bArray);
		//读取二进报文成功！Yeah！

		//第一个分割 = 行数
		string[] str_linewithcut = str_datas_array.Split(cut_2);
		//取得列数
		string[] str_cut1 = str_linewithcut[0].Split(cut_1);
		//----
		int hang = str_linewithcut.Length;
		// The column count comes from the first row only, so every row needs at least that many
		// '#' fields and any extra fields are dropped. For example, "a#b|c#d" gives a 2x2 grid.
		int column = str_cut1.Length;
		str_line_arr = new string[hang, column];

		for (int i = 0; i < hang; i++)
		{//一行行
			for (int j = 0; j < column; j ++)
			{//一列列
				str_cut1 = str_linewithcut[i].Split(cut_1);
				//几行几列
				str_line_arr[i, j] = str_cut1[j];
				
			}
		}

		if (deleSetData != null)
		{
			//回调--委托-传出Read数据 - 生成对象List
			deleSetData(str_line_arr, type); 
			// This only clears the local parameter; the caller's delegate is not affected.
			deleSetData = null;
		}
	}

	private static string UTF8ByteArrayToString(Byte[] characters)
	{    
		UTF8Encoding encoding = new UTF8Encoding();    
		String constring = encoding.GetString(characters);    
		return constring;
	}
}
