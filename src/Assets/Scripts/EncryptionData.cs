/*
 * Base for saved ints masked by XOR with a table key: CreateKey picks a random index,
 * GetKeyByIndex restores the key from a saved index, and either must run before Encode or Decode.
 */
using UnityEngine;

/// <summary>
/// 存档数值加密的基类：数值与密钥异或后保存，读出时再异或还原。
/// 密钥在表中的序号(iKeyIndex)单独存档。
/// </summary>
public class EncryptionData
{
    private static readonly int[] arrKey = new int[]
    {
        0x5A3C96E1, 0x2F7B1D44, 0x71C8E03B, 0x3E9A5F27, 0x6B14D8C9, 0x1D62A7F5, 0x48E3B16A, 0x57AD2C93
    };

    protected int iKeyIndex;
    private int iKey;

    protected void CreateKey()
    {
        iKeyIndex = Random.Range(0, arrKey.Length);
        GetKeyByIndex(iKeyIndex);
    }

    protected void GetKeyByIndex(int index)
    {
        iKey = arrKey[index];
    }

    protected int Encode(int num)
    {
        return num ^ iKey;
    }

    /// <summary>
    /// XOR is its own inverse, so Decode(Encode(n)) returns n.
    /// </summary>
    protected int Decode(int num)
    {
        return num ^ iKey;
    }
}
