// Stand-in for the cross-promotion server: answers get_app from apps.json and serves blank PNGs, on the loopback.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace PromoServer
{
    public sealed class PromoServerHost : IDisposable
    {
        private static readonly string[] IMAGE_KEYS = { "icon", "img_feature", "img_interstitial_portrait" };

        private readonly HttpListener m_pListener;
        private readonly JsonArray m_arrApps;

        public string BaseUrl { get; private set; }

        private PromoServerHost(HttpListener pListener, string sBaseUrl, JsonArray arrApps)
        {
            m_pListener = pListener;
            BaseUrl = sBaseUrl;
            m_arrApps = arrApps;
        }

        /// <summary>
        /// Listens on 127.0.0.1 at a free port and answers in the background until disposed.
        /// </summary>
        public static PromoServerHost Start(string appsJsonPath)
        {
            JsonArray arrApps = JsonNode.Parse(File.ReadAllText(appsJsonPath)).AsArray();
            for (int nTry = 0; ; nTry++)
            {
                TcpListener pProbe = new TcpListener(IPAddress.Loopback, 0);
                pProbe.Start();
                int nPort = ((IPEndPoint)pProbe.LocalEndpoint).Port;
                pProbe.Stop();
                string sBaseUrl = "http://127.0.0.1:" + nPort + "/";
                HttpListener pListener = new HttpListener();
                pListener.Prefixes.Add(sBaseUrl);
                try
                {
                    pListener.Start();
                }
                catch (HttpListenerException)
                {
                    pListener.Close();
                    if (nTry >= 5) throw;
                    continue;
                }
                PromoServerHost pHost = new PromoServerHost(pListener, sBaseUrl, arrApps);
                Task.Run(pHost.Serve);
                return pHost;
            }
        }

        public void Dispose()
        {
            m_pListener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext pContext;
                try
                {
                    pContext = await m_pListener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    await Answer(pContext);
                }
                catch (Exception)
                {
                    pContext.Response.Abort();
                }
            }
        }

        private async Task Answer(HttpListenerContext pContext)
        {
            string sPath = pContext.Request.Url.AbsolutePath;
            byte[] bBody = null;
            string sType = null;
            if (sPath == "/get_app")
            {
                bBody = Encoding.UTF8.GetBytes(AppList(pContext.Request.QueryString["cat_id"], pContext.Request.QueryString["app_ids"]));
                sType = "application/json";
            }
            else if (sPath.StartsWith("/img/") && sPath.EndsWith(".png"))
            {
                string sName = sPath.Substring(0, sPath.Length - 4);
                if (sName.EndsWith("_icon")) bBody = BlankPng(64, 64);
                else if (sName.EndsWith("_feature")) bBody = BlankPng(256, 128);
                else if (sName.EndsWith("_interstitial")) bBody = BlankPng(128, 256);
                sType = "image/png";
            }

            HttpListenerResponse pResponse = pContext.Response;
            if (bBody == null)
            {
                pResponse.StatusCode = 404;
                bBody = Encoding.UTF8.GetBytes("Not found");
                sType = "text/plain";
            }
            pResponse.ContentType = sType;
            pResponse.ContentLength64 = bBody.Length;
            await pResponse.OutputStream.WriteAsync(bBody, 0, bBody.Length);
            pResponse.Close();
        }

        /// <summary>
        /// The apps of a category, or those ids, or all; image names become absolute URLs on BaseUrl.
        /// </summary>
        private string AppList(string sCatId, string sAppIds)
        {
            string[] arrIds = sAppIds == null ? null : sAppIds.Split(',').Select(s => s.Trim()).ToArray();
            JsonArray arrResult = new JsonArray();
            foreach (JsonNode pApp in m_arrApps)
            {
                if (sCatId != null && pApp["cat_id"].ToString() != sCatId.Trim()) continue;
                if (arrIds != null && !arrIds.Contains(pApp["id"].ToString())) continue;
                JsonNode pCopy = pApp.DeepClone();
                foreach (string sKey in IMAGE_KEYS)
                {
                    string sName = (string)pCopy[sKey];
                    if (!string.IsNullOrEmpty(sName)) pCopy[sKey] = BaseUrl + sName;
                }
                arrResult.Add(pCopy);
            }
            return arrResult.ToJsonString();
        }

        /// <summary>
        /// A grey RGB PNG of the given size.
        /// </summary>
        private static byte[] BlankPng(int nWidth, int nHeight)
        {
            byte[] bRaw = new byte[(nWidth * 3 + 1) * nHeight];
            for (int i = 0; i < bRaw.Length; i++) bRaw[i] = (i % (nWidth * 3 + 1)) == 0 ? (byte)0 : (byte)200;
            MemoryStream pZipped = new MemoryStream();
            using (ZLibStream pZlib = new ZLibStream(pZipped, CompressionLevel.Optimal, true))
            {
                pZlib.Write(bRaw, 0, bRaw.Length);
            }

            byte[] bHeader = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(bHeader.AsSpan(0), nWidth);
            BinaryPrimitives.WriteInt32BigEndian(bHeader.AsSpan(4), nHeight);
            bHeader[8] = 8;  // bit depth
            bHeader[9] = 2;  // colour type RGB

            MemoryStream pPng = new MemoryStream();
            pPng.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(pPng, "IHDR", bHeader);
            WriteChunk(pPng, "IDAT", pZipped.ToArray());
            WriteChunk(pPng, "IEND", new byte[0]);
            return pPng.ToArray();
        }

        private static void WriteChunk(Stream pStream, string sType, byte[] bData)
        {
            byte[] bChunk = new byte[bData.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(bChunk.AsSpan(0), bData.Length);
            Encoding.ASCII.GetBytes(sType, 0, 4, bChunk, 4);
            Buffer.BlockCopy(bData, 0, bChunk, 8, bData.Length);
            BinaryPrimitives.WriteUInt32BigEndian(bChunk.AsSpan(bData.Length + 8), Crc32(bChunk, 4, bData.Length + 4));
            pStream.Write(bChunk, 0, bChunk.Length);
        }

        private static uint Crc32(byte[] bData, int nOffset, int nCount)
        {
            uint nCrc = 0xFFFFFFFF;
            for (int i = nOffset; i < nOffset + nCount; i++)
            {
                nCrc ^= bData[i];
                for (int k = 0; k < 8; k++) nCrc = (nCrc & 1) != 0 ? (nCrc >> 1) ^ 0xEDB88320 : nCrc >> 1;
            }
            return ~nCrc;
        }
    }
}
