/*
 * Entity component that joins the entity to a named network channel and turns channel events into
 * overridable methods. Awake reads NetworkOptions and binds a private MessageHandle to this
 * component. It then either adds the handle to an existing channel of that name or opens a KCP,
 * WebSocket or TCP channel through Client.Network, with T as the type argument. WriteAndFlush
 * sends through that channel, and Dispose detaches the handler.
 */
using System;
using System.Net.Sockets;
using ElsaFen.Datable;
using ElsaFen.Event;
using ElsaFen.Transport.Common;
using ElsaFen.Transport.TCP;

namespace ElsaFen.Game
{
   public class NetworkComponent<T> : EntityComponent where T : INetworkSerialized
   {
      public NetworkOptions.NetworkType type
      {
         get;
         private set;
      }

      public string address
      {
         get;
         private set;
      }

      public ushort port
      {
         get;
         private set;
      }

      public string name
      {
         get;
         private set;
      }

      public int cid
      {
         get;
         private set;
      }

      private IChannel channel;
      private MessageHandle messageHandle;

      /// <summary>
      /// Because this is async void, AddComponent gets control back at the first await, before the
      /// connection exists. The channel field stays null until the connect call returns.
      /// </summary>
      public override async void Awake(params object[] dataList)
      {
         if (dataList == null || dataList.Length == 0)
         {
            return;
         }

         var options = dataList.GetAndCast<NetworkOptions>();
         if (options == null)
         {
            Client.Console.WriteError("not set network options");
            return;
         }

         type = options.type;
         address = options.address;
         port = options.port;
         cid = options.cid;
         name = options.name;

         //绑定消息处理(在连接之前, 以收到连接成功)
         this.messageHandle = new MessageHandle(this);

         //获取网络通道
         channel = Client.Network.GetChannel(name);
         // An existing channel is shared, and the type, address and port from the options are not
         // used to connect.
         if (channel != null)
         {
            channel.AddOutput(messageHandle);
            return;
         }

         //创建通道(NetworkType.None 不创建)
         switch (this.type)
         {
            // Values without a case leave channel null, so WriteAndFlush returns at once. WEB uses
            // only the address.
            case NetworkOptions.NetworkType.KCP:
               channel = await Client.Network.OnConnectKcpSocket<T>(name, cid, address, port, messageHandle);
               break;
            case NetworkOptions.NetworkType.WEB:
               channel = await Client.Network.OnConnectWebSocket<T>(name, address, messageHandle);
               break;
            case NetworkOptions.NetworkType.TCP:
               channel = await Client.Network.OnConnectTcpSocket<T>(name, address, port, messageHandle);
               break;
         }
      }

      /// <summary>
      /// Detaches only this component's handler and clears the references, so later WriteAndFlush
      /// calls return early.
      /// </summary>
      public override void Dispose()
      {
         this.entity = null;
         channel?.RemoveOutput(this.messageHandle);
         this.messageHandle = null;
         this.channel = null;
      }

      /// <summary>
      /// Returns before the write completes. Messages sent while channel is still null are dropped.
      /// </summary>
      public async void WriteAndFlush(object message)
      {
         if (channel == null)
         {
            return;
         }

         await channel.WriteAndFlush(message);
      }

      protected virtual void HandleActived()
      {
      }

      protected virtual void HandleException(Exception ex)
      {
         Client.Console.WriteError(ex);
      }

      protected virtual void HandleInactived()
      {
      }

      protected virtual void HandleReceive(object message)
      {
      }

      /// <summary>
      /// Forwards each IChannelHandler callback, minus the channel argument, to the owning
      /// component's protected Handle methods.
      /// </summary>
      class MessageHandle : IChannelHandler
      {
         private NetworkComponent<T> networkComponent;
         public MessageHandle(NetworkComponent<T> network)
         {
            this.networkComponent = network;
         }

         public void Dispose()
         {
            this.networkComponent = null;
         }

         public void HandleActived(IChannel channel)
         {
            this.networkComponent.HandleActived();
         }

         public void HandleException(IChannel channel, Exception ex)
         {
            this.networkComponent.HandleException(ex);
         }

         public void HandleInactived(IChannel channel)
         {
            this.networkComponent.HandleInactived();
         }

         public void HandleReceive(IChannel channel, object message)
         {
            this.networkComponent.HandleReceive(message);
         }
      }
   }
}
