// Stand-in for SHOOTER's game server, exchange and NFT reward group (ExchangePanel, NftRewardPanel): AMCP withdrawn to AMC at
// t_withdrawal's rate with its log, the wallet transfer of AMC for diamonds, the daily reward of the NFTs a player holds.
using System;
using System.Collections.Generic;
using landaren;
using protocol.game;
using SHOOTER;

namespace Servers
{
    public sealed partial class GameServer
    {
        /// <summary>The AMCP (stored value) a held NFT gives each day.</summary>
        public const int NftDailyReward = 1000;
        /// <summary>A withdrawal is pending this long (the client counts it down), then paid.</summary>
        private const ulong WithdrawPending = 24UL * 60 * 60 * 1000;
        /// <summary>The contract that receives the AMC paid for diamonds.</summary>
        private const string AmcContract = "0x00000000000000000000000000000000000a3c01";

        private sealed partial class Account
        {
            public List<amcp_withdraw_log> withdraws = new List<amcp_withdraw_log>();
            public List<nft_t> nfts;
            public ulong nftRewardDay;
        }

        private static tdic_withdrawal Withdrawal(ExchangeType id)
        {
            return Table<tdic_withdrawal>("t_withdrawal").Find(x => x.id == (int)id);
        }

        /// <summary>Message's NotifyResourceType: the op of SMSG_NOTIFY_RESOURCE.</summary>
        private const int NotifyWithdrawAmcp = 2;

        private static void NotifyCurrencies(Session session, int op)
        {
            player_t player = session.account.player;
            Send(session, opclient_t.SMSG_NOTIFY_RESOURCE, new smsg_notify_resource { op = op, gold = player.gold, jewel = player.jewel, amc = player.amc, amcp = player.amcp, amcpfrozen = player.amcpfrozen });
        }

        private void CMSG_WITHDRAW_AMCP(Session session, byte[] body)
        {
            cmsg_withdraw_amcp msg = Read<cmsg_withdraw_amcp>(body);
            player_t player = session.account.player;
            tdic_withdrawal rate = Withdrawal(ExchangeType.amcp_amc);
            if (msg.withdraw_num < (ulong)rate.min_num || msg.withdraw_num > (ulong)rate.max_num || msg.withdraw_num > player.amcp)
            {
                SendError(session, opclient_t.ERROR_WITHDRAW_AMCP_BALANCE);
                return;
            }
            player.amcp -= msg.withdraw_num;
            player.amc += msg.withdraw_num * (ulong)rate.tax_bum;
            session.account.withdraws.Insert(0, new amcp_withdraw_log { status = 0, ctime = Now, amount = msg.withdraw_num });
            NotifyCurrencies(session, NotifyWithdrawAmcp);
            Send(session, opclient_t.SMSG_WITHDRAW_AMCP, new smsg_withdraw_amcp { amcp_num = player.amcp });
        }

        private void CMSG_WITHDRAW_AMCP_LOG(Session session, byte[] body)
        {
            msg_amcp_withdraw_log_list list = new msg_amcp_withdraw_log_list();
            foreach (amcp_withdraw_log log in session.account.withdraws)
            {
                log.status = Now - log.ctime >= WithdrawPending ? 1 : 0;
                list.withdraw_list.Add(log);
            }
            Send(session, opclient_t.SMSG_WITHDRAW_AMCP_LOG, list);
        }

        /// <summary>The transaction the player's wallet signs: an ERC-20 transfer of the amount to the contract.</summary>
        private void CMSG_GET_AMC_TRANSFER_TX(Session session, byte[] body)
        {
            cmsg_get_amc_transfer_tx msg = Read<cmsg_get_amc_transfer_tx>(body);
            player_t player = session.account.player;
            tdic_withdrawal rate = Withdrawal(ExchangeType.amcp_diamonds);
            if (msg.amount == 0 || msg.amount % (ulong)rate.tax_bum != 0 || msg.amount > player.amc)
            {
                SendError(session, opclient_t.ERROR_EXCHANGE_AMC_BALANCE);
                return;
            }
            string from = "0x" + player.guid.ToString("x40");
            string data = "0xa9059cbb" + AmcContract.Substring(2).PadLeft(64, '0') + msg.amount.ToString("x64");
            string tx = Newtonsoft.Json.JsonConvert.SerializeObject(new { from, to = AmcContract, gas = "60000", data });
            Send(session, opclient_t.SMSG_GET_AMC_TRANSFER_TX, new smsg_get_amc_transfer_tx { amc_tx = tx });
        }

        /// <summary>The NFTs a player holds: one, minted when the player was made.</summary>
        private static List<nft_t> Nfts(Account account)
        {
            if (account.nfts == null)
            {
                account.nfts = new List<nft_t> { new nft_t { tokenid = account.player.guid, ctime = account.player.birth_time } };
            }
            return account.nfts;
        }

        private static ulong Today => Now / (24UL * 60 * 60 * 1000);

        private void CMSG_GET_NFT_DAILY_REWARD_LIST(Session session, byte[] body)
        {
            bool taken = session.account.nftRewardDay == Today;
            smsg_get_nft_reward_list msg = new smsg_get_nft_reward_list { status = taken ? 1 : 0 };
            foreach (nft_t nft in Nfts(session.account))
            {
                nft.dailystatus = taken ? 1 : 0;
                msg.nftlist.Add(nft);
            }
            Send(session, opclient_t.SMSG_GET_NFT_DAILY_REWARD_LIST, msg);
        }

        private void CMSG_GET_NFT_DAILY_REWARD(Session session, byte[] body)
        {
            List<nft_t> nfts = Nfts(session.account);
            if (nfts.Count == 0)
            {
                SendError(session, opclient_t.ERROR_HAVE_NO_NFT_ROLE);
                return;
            }
            if (session.account.nftRewardDay == Today)
            {
                SendError(session, opclient_t.ERROR_ALREADY_GET_NFT_DAILY_REWARD);
                return;
            }
            session.account.nftRewardDay = Today;
            int reward = NftDailyReward * nfts.Count;
            session.account.player.amcp += (ulong)reward;
            NotifyCurrencies(session, 0);
            Send(session, opclient_t.SMSG_GET_NFT_DAILY_REWARD, new smsg_get_nft_reward { reward = reward });
        }
    }
}
