/*
 * Implements a KCP-style reliable, ordered transport over an unreliable datagram channel. Send
 * cuts messages into segments in sndQueue. Update periodically runs Flush, which numbers segments
 * into sndBuf within the send window, transmits and retransmits them, and hands packed datagrams
 * to the output callback. Input parses incoming datagrams, removes acknowledged segments, and
 * sorts data into rcvBuf. Contiguous data moves on to rcvQueue, where Receive reassembles whole
 * messages. The caller supplies the clock through Update and can use Check to learn when to call
 * Update next.
 */
using System;
using System.Collections.Generic;

namespace ElsaFen.Transport.UDP
{
    public class Kcp
    {
        /// <summary>
        /// These values are carried in the header's command byte. Input rejects anything outside
        /// CMD_PUSH..CMD_WINS, so the codes must stay contiguous.
        /// </summary>
        private const int CMD_PUSH = 81;
        private const int CMD_ACK = 82;
        private const int CMD_WASK = 83;
        private const int CMD_WINS = 84;
        /// <summary>
        /// These bits are set in probe and turned into CMD_WASK/CMD_WINS segments by the next
        /// Flush.
        /// </summary>
        private const int ASK_SEND = 1;
        private const int ASK_TELL = 2;
        /// <summary>
        /// This is the header size: conv 4 + cmd 1 + frg 1 + wnd 2 + ts 4 + sn 4 + una 4 + len 4 =
        /// 24 bytes.
        /// </summary>
        private const int OVERHEAD = 24;
        /// <summary>
        /// Sets the minimum receive window. It also caps message fragments in Send, which keeps frg
        /// within its one-byte field.
        /// </summary>
        private const int WND_RCV = 128;
        private const int RTO_NDL = 30;
        private const int RTO_MIN = 100;
        private const int RTO_DEF = 200;
        private const int RTO_MAX = 60000;
        private const int THRESH_MIN = 2;
        private const int PROBE_INIT = 7000;
        private const int PROBE_LIMIT = 120000;
        private const int FASTACK_LIMIT = 5;

        /// <summary>
        /// frg counts the fragments still to follow (0 marks a message's last piece). ts is the
        /// last send time, resendts the retransmit deadline, fastack the number of later sns
        /// acknowledged first, and xmit the transmission count.
        /// </summary>
        private class Segment
        {
            public int frg;
            public int ts;
            public int sn;
            public int resendts;
            public int rto;
            public int fastack;
            public int xmit;
            public ByteBuf data;

            public Segment(int size)
            {
                data = new ByteBuf(size);
            }
        }

        /// <summary>
        /// Each call receives a fresh buffer, because Flush and Reserve drop their reference after
        /// output and allocate a new one.
        /// </summary>
        private readonly Action<ByteBuf, object> output;
        private readonly object user;
        private int conv;
        private int mtu = 1400;
        /// <summary>
        /// With the default MTU of 1400, the segment payload is 1376.
        /// </summary>
        private int mss = 1400 - OVERHEAD;
        /// <summary>
        /// sndUna is the oldest unacknowledged sn, and sndNxt is the next sn to assign. rcvNxt is
        /// the next sn expected in order; every outgoing header echoes it as a cumulative ack.
        /// </summary>
        private int sndUna;
        private int sndNxt;
        private int rcvNxt;
        private int ssthresh = THRESH_MIN;
        private int rxRttval;
        private int rxSrtt;
        private int rxRto = RTO_DEF;
        private int rxMinrto = RTO_MIN;
        private int sndWnd = 32;
        private int rcvWnd = WND_RCV;
        private int rmtWnd = WND_RCV;
        /// <summary>
        /// cwnd is the congestion window in segments. incr tracks the same quantity in bytes, so
        /// congestion avoidance can grow cwnd by fractions.
        /// </summary>
        private int cwnd = 1;
        private int incr;
        private int probe;
        private int current;
        private int interval = 100;
        private int tsFlush;
        private int nodelay;
        private bool updated;
        private int tsProbe;
        private int probeWait;
        private int fastresend;
        private int nocwnd;
        private bool stream;
        private int nextUpdate;
        private ByteBuf buffer;

        /// <summary>
        /// sndQueue holds segments not yet numbered, and sndBuf holds sent but unacknowledged
        /// segments in sn order. rcvBuf holds out-of-order arrivals sorted by sn, and rcvQueue
        /// holds in-order data ready for Receive.
        /// </summary>
        private readonly LinkedList<Segment> sndQueue = new LinkedList<Segment>();
        private readonly LinkedList<Segment> sndBuf = new LinkedList<Segment>();
        private readonly LinkedList<Segment> rcvQueue = new LinkedList<Segment>();
        private readonly LinkedList<Segment> rcvBuf = new LinkedList<Segment>();
        /// <summary>
        /// Stores pairs of sn then ts, written out as ACKs at the start of the next Flush.
        /// </summary>
        private readonly List<int> ackList = new List<int>();

        public Kcp(int conv, Action<ByteBuf, object> output, object user)
        {
            this.conv = conv;
            this.output = output;
            this.user = user;
            incr = mss;
        }

        /// <summary>
        /// Compares sequence numbers and timestamps modulo 2^32, so values keep ordering across
        /// wrap. For example, Diff(int.MinValue, int.MaxValue) is 1, meaning the first is newer.
        /// </summary>
        private static int Diff(int later, int earlier)
        {
            return unchecked(later - earlier);
        }

        public void SetConv(int conv)
        {
            this.conv = conv;
        }

        public bool IsStream()
        {
            return stream;
        }

        /// <summary>
        /// Call this before Send. In stream mode, data is appended to the last queued segment, and
        /// every segment gets frg 0, so message boundaries are not kept.
        /// </summary>
        public void SetStream(bool stream)
        {
            this.stream = stream;
        }

        public int GetNextUpdate()
        {
            return nextUpdate;
        }

        public void SetNextUpdate(int nextUpdate)
        {
            this.nextUpdate = nextUpdate;
        }

        public void SetMinRto(int min)
        {
            rxMinrto = min;
        }

        /// <summary>
        /// mss is recomputed (mtu 50 gives mss 26), but segments already queued keep the size they
        /// were cut with.
        /// </summary>
        public void SetMtu(int mtu)
        {
            if (mtu < 50)
            {
                throw new ArgumentOutOfRangeException(nameof(mtu));
            }
            this.mtu = mtu;
            mss = mtu - OVERHEAD;
        }

        /// <summary>
        /// Non-positive arguments leave the current value unchanged. The receive window never drops
        /// below WND_RCV, so rcv 64 becomes 128.
        /// </summary>
        public void WndSize(int snd, int rcv)
        {
            if (snd > 0)
            {
                sndWnd = snd;
            }
            if (rcv > 0)
            {
                rcvWnd = Math.Max(rcv, WND_RCV);
            }
        }

        /// <summary>
        /// Negative arguments leave settings unchanged. A nonzero nodelay lowers the minimum RTO to
        /// 30 and overwrites any earlier SetMinRto value, so call SetMinRto afterwards. interval is
        /// clamped to 10..5000.
        /// </summary>
        public void NoDelay(int nodelay, int interval, int resend, int nc)
        {
            if (nodelay >= 0)
            {
                this.nodelay = nodelay;
                rxMinrto = nodelay != 0 ? RTO_NDL : RTO_MIN;
            }
            if (interval >= 0)
            {
                this.interval = Math.Min(Math.Max(interval, 10), 5000);
            }
            if (resend >= 0)
            {
                fastresend = resend;
            }
            if (nc >= 0)
            {
                nocwnd = nc;
            }
        }

        /// <summary>
        /// Returns -1 when no complete message is queued. The first segment's frg says how many
        /// more are needed, so frg 2 requires at least 3 queued segments before the sizes are
        /// summed up to the frg 0 piece.
        /// </summary>
        public int PeekSize()
        {
            if (rcvQueue.Count == 0)
            {
                return -1;
            }
            Segment first = rcvQueue.First.Value;
            if (first.frg == 0)
            {
                return first.data.ReadableBytes();
            }
            if (rcvQueue.Count < first.frg + 1)
            {
                return -1;
            }
            int length = 0;
            foreach (Segment seg in rcvQueue)
            {
                length += seg.data.ReadableBytes();
                if (seg.frg == 0)
                {
                    break;
                }
            }
            return length;
        }

        /// <summary>
        /// Appends one whole message to buf and returns its length. If the queue was full before
        /// reading, the drained space is announced to the peer with ASK_TELL on the next Flush.
        /// </summary>
        public int Receive(ByteBuf buf)
        {
            if (PeekSize() < 0)
            {
                return -1;
            }
            bool recover = rcvQueue.Count >= rcvWnd;
            int length = 0;
            while (rcvQueue.Count > 0)
            {
                Segment seg = rcvQueue.First.Value;
                rcvQueue.RemoveFirst();
                length += seg.data.ReadableBytes();
                buf.WriteBytes(seg.data, seg.data.ReadableBytes());
                if (seg.frg == 0)
                {
                    break;
                }
            }
            // Freed queue space lets waiting in-order segments move over from rcvBuf.
            MoveReceived();
            if (recover && rcvQueue.Count < rcvWnd)
            {
                probe |= ASK_TELL;
            }
            return length;
        }

        /// <summary>
        /// Consumes buf. Returns 0 on success, -1 for empty input and -2 when a message needs too
        /// many fragments; in the -2 case nothing is consumed.
        /// </summary>
        public int Send(ByteBuf buf)
        {
            int length = buf.ReadableBytes();
            if (length <= 0)
            {
                return -1;
            }
            if (stream && sndQueue.Count > 0)
            {
                Segment last = sndQueue.Last.Value;
                int extend = Math.Min(length, mss - last.data.ReadableBytes());
                if (extend > 0)
                {
                    last.data.WriteBytes(buf, extend);
                    length -= extend;
                    if (length == 0)
                    {
                        return 0;
                    }
                }
            }
            // Takes the ceiling of length / mss. With mss 1376 and 3000 bytes, count is 3, with
            // sizes 1376, 1376 and 248 and frg values 2, 1 and 0.
            int count = (length + mss - 1) / mss;
            if (!stream && count >= WND_RCV)
            {
                return -2;
            }
            for (int i = 0; i < count; i++)
            {
                int size = Math.Min(length, mss);
                // Stream segments get full mss capacity so later Send calls can top them up
                // without growing.
                Segment seg = new Segment(stream ? mss : size);
                seg.data.WriteBytes(buf, size);
                seg.frg = stream ? 0 : count - i - 1;
                sndQueue.AddLast(seg);
                length -= size;
            }
            return 0;
        }

        /// <summary>
        /// A datagram may hold several segments back to back. Returns 0 on success, -1 for a short
        /// datagram or conv mismatch, -2 for a bad length field and -3 for an unknown command.
        /// Segments before a failing one have already been applied.
        /// </summary>
        public int Input(ByteBuf data)
        {
            if (data == null || data.ReadableBytes() < OVERHEAD)
            {
                return -1;
            }
            int prevUna = sndUna;
            bool hasAck = false;
            int maxAck = 0;
            while (data.ReadableBytes() >= OVERHEAD)
            {
                if (data.ReadIntLE() != conv)
                {
                    return -1;
                }
                int cmd = data.ReadByte();
                int frg = data.ReadByte();
                int wnd = data.ReadUShortLE();
                int ts = data.ReadIntLE();
                int sn = data.ReadIntLE();
                int una = data.ReadIntLE();
                int length = data.ReadIntLE();
                if (length < 0 || data.ReadableBytes() < length)
                {
                    return -2;
                }
                if (cmd < CMD_PUSH || cmd > CMD_WINS)
                {
                    return -3;
                }
                // The advertised window and cumulative una from every segment update send-side
                // state, whatever the command.
                rmtWnd = wnd;
                ParseUna(una);
                ShrinkBuf();
                if (cmd == CMD_ACK)
                {
                    // An RTT sample is taken only when the echoed timestamp is not ahead of the
                    // local clock.
                    if (Diff(current, ts) >= 0)
                    {
                        UpdateAck(Diff(current, ts));
                    }
                    ParseAck(sn);
                    ShrinkBuf();
                    // Keeps the highest acknowledged sn in this datagram, which drives fast-resend
                    // counting once the loop ends.
                    if (!hasAck || Diff(sn, maxAck) > 0)
                    {
                        hasAck = true;
                        maxAck = sn;
                    }
                }
                else if (cmd == CMD_PUSH && Diff(sn, rcvNxt + rcvWnd) < 0)
                {
                    // Duplicates below rcvNxt are still acknowledged so the sender stops
                    // retransmitting them, but only new sns are stored.
                    ackList.Add(sn);
                    ackList.Add(ts);
                    if (Diff(sn, rcvNxt) >= 0)
                    {
                        Segment seg = new Segment(length);
                        seg.frg = frg;
                        seg.sn = sn;
                        seg.data.WriteBytes(data, length);
                        // WriteBytes already consumed the payload, so the SkipBytes below skips
                        // nothing. For other commands it skips their payload.
                        length = 0;
                        ParseData(seg);
                    }
                }
                else if (cmd == CMD_WASK)
                {
                    probe |= ASK_TELL;
                }
                data.SkipBytes(length);
            }
            if (hasAck)
            {
                ParseFastack(maxAck);
            }
            // When una advanced and cwnd is below the peer's window, cwnd grows. Below ssthresh it
            // gains 1 per Input call. Above it, incr grows by mss²/incr + mss/16: with mss 1376
            // and incr 5504, incr becomes 5934, and cwnd stays 4 until incr reaches 6880.
            if (Diff(sndUna, prevUna) > 0 && cwnd < rmtWnd)
            {
                if (cwnd < ssthresh)
                {
                    cwnd++;
                    incr += mss;
                }
                else
                {
                    incr = Math.Max(incr, mss);
                    incr += mss * mss / incr + mss / 16;
                    if ((cwnd + 1) * mss <= incr)
                    {
                        cwnd = (incr + mss - 1) / mss;
                    }
                }
                if (cwnd > rmtWnd)
                {
                    cwnd = rmtWnd;
                    incr = rmtWnd * mss;
                }
            }
            return 0;
        }

        /// <summary>
        /// The first sample sets srtt = rtt and rttval = rtt/2; later samples are smoothed with
        /// weights 1/8 and 1/4. For a first rtt of 80 with interval 100: srtt 80, rttval 40, and
        /// rto = 80 + max(100, 160) = 240, clamped to rxMinrto..60000.
        /// </summary>
        private void UpdateAck(int rtt)
        {
            if (rxSrtt == 0)
            {
                rxSrtt = rtt;
                rxRttval = rtt / 2;
            }
            else
            {
                int delta = Math.Abs(rtt - rxSrtt);
                rxRttval = (3 * rxRttval + delta) / 4;
                rxSrtt = Math.Max((7 * rxSrtt + rtt) / 8, 1);
            }
            int rto = rxSrtt + Math.Max(interval, 4 * rxRttval);
            rxRto = Math.Min(Math.Max(rto, rxMinrto), RTO_MAX);
        }

        /// <summary>
        /// With nothing in flight, sndUna equals sndNxt.
        /// </summary>
        private void ShrinkBuf()
        {
            sndUna = sndBuf.Count > 0 ? sndBuf.First.Value.sn : sndNxt;
        }

        /// <summary>
        /// una is the peer's rcvNxt, so every segment with a lower sn is acknowledged cumulatively.
        /// </summary>
        private void ParseUna(int una)
        {
            while (sndBuf.Count > 0 && Diff(una, sndBuf.First.Value.sn) > 0)
            {
                sndBuf.RemoveFirst();
            }
        }

        /// <summary>
        /// Only sns within [sndUna, sndNxt) are considered. Because sndBuf is sorted, the scan
        /// stops once it passes sn.
        /// </summary>
        private void ParseAck(int sn)
        {
            if (Diff(sn, sndUna) < 0 || Diff(sn, sndNxt) >= 0)
            {
                return;
            }
            for (LinkedListNode<Segment> node = sndBuf.First; node != null; node = node.Next)
            {
                int diff = Diff(sn, node.Value.sn);
                if (diff == 0)
                {
                    sndBuf.Remove(node);
                    break;
                }
                if (diff < 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Each in-flight segment older than the highest acked sn counts one skip per Input call.
        /// Enough skips trigger a fast resend in Flush.
        /// </summary>
        private void ParseFastack(int sn)
        {
            if (Diff(sn, sndUna) < 0 || Diff(sn, sndNxt) >= 0)
            {
                return;
            }
            foreach (Segment seg in sndBuf)
            {
                if (Diff(sn, seg.sn) <= 0)
                {
                    break;
                }
                seg.fastack++;
            }
        }

        /// <summary>
        /// Inserts by scanning from the tail, since arrivals are usually near the end. Segments
        /// outside the window or with an sn already stored are dropped.
        /// </summary>
        private void ParseData(Segment seg)
        {
            int sn = seg.sn;
            if (Diff(sn, rcvNxt + rcvWnd) >= 0 || Diff(sn, rcvNxt) < 0)
            {
                return;
            }
            LinkedListNode<Segment> node = rcvBuf.Last;
            while (node != null && Diff(node.Value.sn, sn) > 0)
            {
                node = node.Previous;
            }
            if (node == null)
            {
                rcvBuf.AddFirst(seg);
            }
            else if (node.Value.sn != sn)
            {
                rcvBuf.AddAfter(node, seg);
            }
            MoveReceived();
        }

        /// <summary>
        /// Moves only the contiguous run starting at rcvNxt, and only while rcvQueue is below
        /// rcvWnd. If the application stops calling Receive, the advertised window falls to 0.
        /// </summary>
        private void MoveReceived()
        {
            while (rcvBuf.Count > 0 && rcvBuf.First.Value.sn == rcvNxt && rcvQueue.Count < rcvWnd)
            {
                rcvQueue.AddLast(rcvBuf.First.Value);
                rcvBuf.RemoveFirst();
                rcvNxt++;
            }
        }

        /// <summary>
        /// This value is sent as the wnd field of every outgoing segment.
        /// </summary>
        private int WndUnused()
        {
            return Math.Max(rcvWnd - rcvQueue.Count, 0);
        }

        /// <summary>
        /// Hands the current datagram to output when the next piece would push it past mtu, then
        /// starts a new one.
        /// </summary>
        private void Reserve(int need)
        {
            if (buffer != null && buffer.ReadableBytes() + need > mtu)
            {
                output(buffer, user);
                buffer = null;
            }
            if (buffer == null)
            {
                buffer = new ByteBuf(mtu);
            }
        }

        /// <summary>
        /// Copies the payload from raw index 0. This relies on send segments never having been
        /// read, so the readable region starts at the array start.
        /// </summary>
        private void WriteSegment(int cmd, int frg, int wnd, int ts, int sn, ByteBuf payload)
        {
            int length = payload == null ? 0 : payload.ReadableBytes();
            Reserve(OVERHEAD + length);
            buffer.WriteIntLE(conv);
            buffer.WriteByte(cmd);
            buffer.WriteByte(frg);
            buffer.WriteShortLE(wnd);
            buffer.WriteIntLE(ts);
            buffer.WriteIntLE(sn);
            buffer.WriteIntLE(rcvNxt);
            buffer.WriteIntLE(length);
            if (length > 0)
            {
                buffer.WriteBytes(payload.GetRaw(), 0, length);
            }
        }

        /// <summary>
        /// Runs in this order: pending ACKs, window probes, moving queued segments into the window,
        /// transmits and retransmits, emitting the last datagram, then congestion adjustments.
        /// </summary>
        private void Flush()
        {
            int wnd = WndUnused();
            for (int i = 0; i < ackList.Count; i += 2)
            {
                WriteSegment(CMD_ACK, 0, wnd, ackList[i + 1], ackList[i], null);
            }
            ackList.Clear();

            // While the peer advertises zero window, window probes are scheduled. The first waits
            // 7000, and each later one waits 1.5 times longer up to 120000, for example 7000,
            // 10500, 15750.
            if (rmtWnd == 0)
            {
                if (probeWait == 0)
                {
                    probeWait = PROBE_INIT;
                    tsProbe = current + probeWait;
                }
                else if (Diff(current, tsProbe) >= 0)
                {
                    probeWait = Math.Max(probeWait, PROBE_INIT);
                    probeWait = Math.Min(probeWait + probeWait / 2, PROBE_LIMIT);
                    tsProbe = current + probeWait;
                    probe |= ASK_SEND;
                }
            }
            else
            {
                tsProbe = 0;
                probeWait = 0;
            }
            if ((probe & ASK_SEND) != 0)
            {
                WriteSegment(CMD_WASK, 0, wnd, 0, 0, null);
            }
            if ((probe & ASK_TELL) != 0)
            {
                WriteSegment(CMD_WINS, 0, wnd, 0, 0, null);
            }
            probe = 0;

            // The effective window is min(sndWnd, rmtWnd), further limited by cwnd unless nocwnd
            // is set.
            int window = Math.Min(sndWnd, rmtWnd);
            if (nocwnd == 0)
            {
                window = Math.Min(cwnd, window);
            }
            while (sndQueue.Count > 0 && Diff(sndNxt, sndUna + window) < 0)
            {
                Segment seg = sndQueue.First.Value;
                sndQueue.RemoveFirst();
                seg.sn = sndNxt++;
                seg.xmit = 0;
                seg.fastack = 0;
                sndBuf.AddLast(seg);
            }

            // A fastresend of 0 makes the threshold int.MaxValue, which turns fast resend off.
            int resent = fastresend > 0 ? fastresend : int.MaxValue;
            // When nodelay is off, a first send gets an extra rto/8 before its deadline. With
            // rxRto 200, that gives current + 225.
            int rtomin = nodelay == 0 ? rxRto >> 3 : 0;
            bool lost = false;
            bool change = false;
            foreach (Segment seg in sndBuf)
            {
                bool needSend = false;
                if (seg.xmit == 0)
                {
                    needSend = true;
                    seg.rto = rxRto;
                    seg.resendts = current + seg.rto + rtomin;
                }
                else if (Diff(current, seg.resendts) >= 0)
                {
                    // This is a timeout. With nodelay 0 the segment's rto doubles at least (200
                    // becomes 400). With nodelay 1 it grows by half its own rto (200 becomes 300),
                    // and with larger values by half of rxRto.
                    needSend = true;
                    if (nodelay == 0)
                    {
                        seg.rto += Math.Max(seg.rto, rxRto);
                    }
                    else
                    {
                        seg.rto += (nodelay < 2 ? seg.rto : rxRto) / 2;
                    }
                    seg.resendts = current + seg.rto;
                    lost = true;
                }
                else if (seg.fastack >= resent && seg.xmit <= FASTACK_LIMIT)
                {
                    // A fast resend happens only after enough skipped acks and while the segment
                    // has been sent at most FASTACK_LIMIT times.
                    needSend = true;
                    seg.fastack = 0;
                    seg.resendts = current + seg.rto;
                    change = true;
                }
                if (needSend)
                {
                    seg.xmit++;
                    seg.ts = current;
                    WriteSegment(CMD_PUSH, seg.frg, wnd, seg.ts, seg.sn, seg.data);
                }
            }
            if (buffer != null)
            {
                output(buffer, user);
                buffer = null;
            }

            // After a fast resend, ssthresh becomes half the in-flight count (at least 2), and
            // cwnd is inflated by the resend threshold.
            if (change)
            {
                ssthresh = Math.Max(Diff(sndNxt, sndUna) / 2, THRESH_MIN);
                cwnd = ssthresh + resent;
                incr = cwnd * mss;
            }
            // A timeout collapses cwnd to 1 and halves ssthresh from the window used in this
            // flush.
            if (lost)
            {
                ssthresh = Math.Max(window / 2, THRESH_MIN);
                cwnd = 1;
                incr = mss;
            }
            if (cwnd < 1)
            {
                cwnd = 1;
                incr = mss;
            }
        }

        /// <summary>
        /// Call this repeatedly. A flush happens when tsFlush is due, and the next one is scheduled
        /// interval later, or interval after now if the schedule fell behind. With tsFlush 1000 and
        /// interval 100, at current 1350 tsFlush becomes 1450. A clock jump of 10000 or more in
        /// either direction restarts the schedule.
        /// </summary>
        public void Update(int current)
        {
            this.current = current;
            if (!updated)
            {
                updated = true;
                tsFlush = current;
            }
            int slap = Diff(current, tsFlush);
            if (slap >= 10000 || slap < -10000)
            {
                tsFlush = current;
                slap = 0;
            }
            if (slap >= 0)
            {
                tsFlush += interval;
                if (Diff(current, tsFlush) >= 0)
                {
                    tsFlush = current + interval;
                }
                Flush();
            }
        }

        /// <summary>
        /// Reads state without changing it. Returns current when Update has never run, after a
        /// clock jump, when a flush is due, or when any retransmit is due. Otherwise it returns
        /// current plus the shortest wait until the next flush or resend deadline, never more than
        /// interval.
        /// </summary>
        public int Check(int current)
        {
            if (!updated)
            {
                return current;
            }
            int flushAt = tsFlush;
            int diff = Diff(current, flushAt);
            if (diff >= 10000 || diff < -10000)
            {
                return current;
            }
            if (diff >= 0)
            {
                return current;
            }
            int minimal = Math.Min(Diff(flushAt, current), interval);
            foreach (Segment seg in sndBuf)
            {
                int wait = Diff(seg.resendts, current);
                if (wait <= 0)
                {
                    return current;
                }
                minimal = Math.Min(minimal, wait);
            }
            return current + minimal;
        }
    }
}
