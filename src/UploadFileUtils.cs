using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CI.HttpClient;
using UnityEngine;

/// <summary>
/// Backs up local files to the backup service, one POST per file to
/// BackupServerUrl + "&lt;device id md5&gt;/upload?appName=&lt;app id&gt;" (the user and app ids the
/// restore uses), the file sent as base64. onFileUploadStateChange gets the percentage after each
/// file, (100, true) at the end and a negative status on failure. No service address is built in:
/// while BackupServerUrl is unset every upload fails at once.
/// </summary>
public class UploadFileUtils
{
    public static string BackupServerUrl;

    public UploadFileDelegate onFileUploadStateChange;

    public HttpClient UploadFile(List<string> files)
    {
        if (string.IsNullOrEmpty(BackupServerUrl) || files == null || files.Count == 0)
        {
            report(-1, false);
            return null;
        }

        string userID;
        using (MD5 md5 = MD5.Create())
        {
            StringBuilder hex = new StringBuilder();
            foreach (byte b in md5.ComputeHash(Encoding.ASCII.GetBytes(SystemInfo.deviceUniqueIdentifier))) hex.Append(b.ToString("x2"));
            userID = hex.ToString();
        }
        Uri uri = new Uri(BackupServerUrl + userID + "/upload?appName=" + Application.identifier.Replace(".", "_"));

        HttpClient client = new HttpClient();
        upload(client, uri, files, 0);
        return client;
    }

    void upload(HttpClient client, Uri uri, List<string> files, int index)
    {
        FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            { "fileName", Path.GetFileName(files[index]) },
            { "data", Convert.ToBase64String(File.ReadAllBytes(files[index])) }
        });
        client.Post(uri, content, HttpCompletionOption.AllResponseContent, delegate (HttpResponseMessage response)
        {
            if (response == null || !response.IsSuccessStatusCode)
            {
                report(-1, false);
            }
            else if (index + 1 == files.Count)
            {
                report(100, true);
            }
            else
            {
                report((index + 1) * 100 / files.Count, false);
                upload(client, uri, files, index + 1);
            }
        }, null);
    }

    void report(int status, bool isDone)
    {
        if (onFileUploadStateChange != null) onFileUploadStateChange(status, isDone);
    }
}
