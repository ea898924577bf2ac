// Stand-in for the Unity engine: WWW, an HttpClient GET off the frame thread. Renders nothing; runs scripts frame by frame.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private byte[] m_Bytes;
        private string m_Error;
        private volatile bool m_Done;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(url, cancel.Token))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    m_Bytes = new byte[0];
                    m_Error = e.Message;
                }
                m_Done = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public override bool keepWaiting { get { return !m_Done; } }
        public string error { get { return m_Error; } }

        /// <summary>
        /// Only copies the width and height from a PNG or JPEG header into the texture, and other
        /// data leaves it unchanged. Unity decodes the pixels and gives a small question-mark image
        /// for invalid data.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            byte[] data = m_Bytes;
            if (data == null)
            {
                return;
            }
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                texture.width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                texture.height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                return;
            }
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                return;
            }
            int i = 2;
            while (i + 9 < data.Length && data[i] == 0xFF)
            {
                int marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    texture.height = data[i + 5] << 8 | data[i + 6];
                    texture.width = data[i + 7] << 8 | data[i + 8];
                    return;
                }
                i += 2 + (data[i + 2] << 8 | data[i + 3]);
            }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}
