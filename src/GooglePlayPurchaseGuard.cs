using System;
#if UNITY_STORE_GOOGLE
using System.Security.Cryptography; 
using UnityEngine;

using System.Security.Cryptography.X509Certificates;
using System.Text;

public static class GooglePlayPurchaseGuard
{
    public static bool Verify(string purchaseJson, string base64Signature, string xmlPublicKey)
    {
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
        {
            try
            {
                rsa.FromXmlString(xmlPublicKey);
                byte[] signature = System.Convert.FromBase64String(base64Signature);
                SHA1Managed sha = new SHA1Managed();
                byte[] data = System.Text.Encoding.UTF8.GetBytes(purchaseJson);

                return rsa.VerifyData(data, sha, signature);
            }
            catch (Exception err)
            {
                Debug.Log(err);
            }
        }

        return false;
    }
}

#endif
