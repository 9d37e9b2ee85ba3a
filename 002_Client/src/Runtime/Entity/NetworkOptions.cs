/*
 * Holds the settings for one named network connection: the transport type, address, port and an
 * integer cid.
 */
using System;

namespace ElsaFen.Game
{
    public class NetworkOptions:IDisposable
    {
       public enum NetworkType
        {
            TCP,
            KCP,
            WEB,
            None,
        }

        public NetworkType type;
        public string address;
        public ushort port;
        public string name;
        public int cid;

        /// <summary>
        /// Only the name is required. The others default to NetworkType.None, an empty address,
        /// port 0 and cid 0.
        /// </summary>
        public NetworkOptions(string name, NetworkType type = NetworkType.None, string address = "", ushort port = 0, int cid = 0)
        {
            this.name = name;
            this.type = type;
            this.address = address;
            this.port = port;
            this.cid = cid;
        }
        public void Dispose()
        {
        }
    }
}
