// STAND-IN: HTTP client component (see SocketComponent.cs); posts files with System.Net.Http.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace SocketTools.HttpClient
{
    public class HttpClient : SocketComponent
    {
        /// <summary>
        /// Sends the file as one multipart/form-data field, with basic credentials when a user name is
        /// given; throws when the server refuses it.
        /// </summary>
        public void PostFile(string url, string fieldName, string fileName, string userName, string password)
        {
            CheckInitialized();
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
            using (MultipartFormDataContent content = new MultipartFormDataContent())
            {
                if (!string.IsNullOrEmpty(userName))
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                        Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password)));
                content.Add(new ByteArrayContent(File.ReadAllBytes(fileName)), fieldName, Path.GetFileName(fileName));
                client.PostAsync(url, content).GetAwaiter().GetResult().EnsureSuccessStatusCode();
            }
        }
    }
}
