using System.IO;
using System.Linq;
using elnoVex.Common.Messages;
using elnoVex.utils;
using Xunit;

namespace elnoVex.Tests
{
    /// <summary>Commands and responses as the decoder protocol frames them: written, read back, the same.</summary>
    public class ProtocolTests
    {
        private static Msg ReadCommand(MemoryStream sent)
        {
            byte[] frame = sent.ToArray();
            Assert.Equal(new byte[] { 0x00, 0x00, 0x12, 0x34 }, frame.Take(4).ToArray());
            var input = Google.ProtocolBuffers.CodedInputStream.CreateInstance(frame, 4, frame.Length - 4);
            int size = (int)input.ReadRawVarint32();
            Assert.Equal(frame.Length - 4 - Google.ProtocolBuffers.CodedOutputStream.ComputeRawVarint32Size((uint)size), size);
            return Msg.ParseFrom(frame.Skip(frame.Length - size).ToArray());
        }

        [Fact]
        public void A_command_keeps_its_id_type_and_fields_through_the_wire()
        {
            var sent = new MemoryStream();
            var msg = new AudioAddMsg(sent, 4000000000u);
            msg.SetURL("rtsp://camera/stream");
            msg.SetAnchor(-5L);
            msg.SetInitiate(1234567890123L);
            msg.SetSpeed(0.5);
            msg.SetForceTcp(true);
            msg.Persist();

            Msg read = ReadCommand(sent);

            Assert.Equal(4000000000u, read.MsgId);
            Assert.Equal(CmdType.AUDIO_ADD, read.Cmd);
            Assert.Equal("rtsp://camera/stream", read.AudioAdd.Url);
            Assert.Equal(-5L, read.AudioAdd.Anchor);
            Assert.Equal(1234567890123L, read.AudioAdd.Initiate);
            Assert.Equal(0.5, read.AudioAdd.Speed);
            Assert.True(read.AudioAdd.ForceTcp);
            Assert.False(read.AudioAdd.HasXmlPipeline);
        }

        [Fact]
        public void Repeated_and_nested_fields_come_back_in_order()
        {
            var sent = new MemoryStream();
            var msg = new SpinnerConfigureMsg(sent, 1);
            msg.SetFrameSize(640, 480);
            msg.SetFrames(new[] { new byte[] { 1, 2, 3 }, new byte[300] });
            msg.SetRate(12.5f);
            msg.Persist();

            SpinnerConfigure read = ReadCommand(sent).SpinnerConfigure;

            Assert.Equal(640, read.FrameSize.Width);
            Assert.Equal(480, read.FrameSize.Height);
            Assert.Equal(2, read.FramesCount);
            Assert.Equal(new byte[] { 1, 2, 3 }, read.GetFrames(0).ToByteArray());
            Assert.Equal(300, read.GetFrames(1).Length);
            Assert.Equal(12.5f, read.Rate);
        }

        [Fact]
        public void A_response_frame_parses_to_its_status_and_handle()
        {
            var sent = new MemoryStream();
            var reply = new ResponseMessageWrap(sent, 99, CmdType.VIDEO_ADD);
            reply.SetStatus((int)Status.IN_USE);
            reply.SetHandle(17);
            reply.Persist();
            byte[] frame = sent.ToArray();

            ResponseMsg read = ResponseMessageWrap.Parse(frame, 0, frame.Length);

            Assert.Equal(99u, read.MsgId);
            Assert.Equal(CmdType.VIDEO_ADD, read.Cmd);
            Assert.Equal((int)Status.IN_USE, read.Status);
            Assert.Equal(17u, read.Handle);
            Assert.Equal(frame.Length, read.SerializedSize + 4 + 1);
        }

        [Fact]
        public void The_older_generation_keeps_its_fields_and_passes_on_fields_it_does_not_name()
        {
            var add = Cfg_Api.VideoAdd.CreateBuilder().SetUrl("rtsp://camera/old").SetHandle(3)
                .SetPosition(Cfg_Api.Coordinates.CreateBuilder().SetX(1).SetY(2)).SetSize(Cfg_Api.Size.CreateBuilder().SetWidth(3).SetHeight(4))
                .SetSumode(Cfg_Api.StartUpMode.SECONDARY_IFRAME).Build();
            byte[] wire = Cfg_Api.Msg.CreateBuilder().SetMsgId(5).SetCmd(Cfg_Api.CmdType.VIDEO_ADD).SetVideoAdd(add).Build().ToByteArray();

            // The newer generation names more fields than the older one: read by the older, written again, read by the newer.
            var newer = Msg.CreateBuilder().SetMsgId(6).SetCmd(CmdType.VIDEO_PLAY)
                .SetPtzNotification(PtzNotification.CreateBuilder().SetStreamHandle(9).SetInMotion(true).SetEventTimeInMSec(77)).Build();
            byte[] again = Cfg_Api.Msg.ParseFrom(newer.ToByteArray()).ToByteArray();

            Cfg_Api.VideoAdd read = Cfg_Api.Msg.ParseFrom(wire).VideoAdd;
            Assert.Equal("rtsp://camera/old", read.Url);
            Assert.Equal(Cfg_Api.StartUpMode.SECONDARY_IFRAME, read.Sumode);
            Assert.Equal(4, read.Size.Height);
            Assert.Equal(77, Msg.ParseFrom(again).PtzNotification.EventTimeInMSec);
        }

        [Fact]
        public void A_command_missing_a_required_field_is_refused()
        {
            var msg = new GetVideoInfoMsg(new MemoryStream(), 1);
            Assert.Throws<Google.ProtocolBuffers.UninitializedMessageException>(() => msg.Persist());
        }
    }
}
