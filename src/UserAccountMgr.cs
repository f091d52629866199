using System;
using System.Security.Cryptography;
using System.Text;

public class UserAccountMgr
{
    /// <summary>
    /// UTF-8字节的MD5，32位小写十六进制
    /// </summary>
    public static string UserMd5(string str)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(str)));
    }
}
