// Plain stand-in for the immersive (panoramic) video element of a stream on the decoder unit: it keeps the element's
// cell layout, divider and per-cell camera position, and answers each request of the video layer's immersive PTZ
// (022's Schema Request, read here at wire level) with its Response (same id, the result and what was asked for).
using System;
using System.Collections.Generic;
using System.IO;
using Google.ProtocolBuffers;

namespace ElnoVexDecoder
{
    public sealed class VideoElement
    {
        private const int PanoramicOnly = 1, ImmersiveOnly = 2, PanoramicAndImmersive = 3, PanoramicCell = 1, ImmersiveCell = 2;

        /// <summary>Pan, tilt and zoom of each cell, by cell id.</summary>
        private readonly Dictionary<int, double[]> _coords = new Dictionary<int, double[]>
        {
            [PanoramicCell] = new[] { 180d, 0d, 0d }, [ImmersiveCell] = new[] { 180d, 0d, 0d },
        };

        private double _dividerHeight = 30d / 280d;

        private double _dividerCenter = 0.45;

        public int Layout { get; private set; } = PanoramicAndImmersive;

        public byte[] Answer(byte[] request)
        {
            string id = "";
            byte[] coords = null, divider = null;
            int? layout = null;
            bool ok = true;
            var input = CodedInputStream.CreateInstance(request);
            while (input.ReadTag(out uint tag, out _))
            {
                switch (tag >> 3)
                {
                    case 10:
                        input.ReadString(ref id);
                        break;
                    case 50: // cell coordinates (percent) to absolute
                        var cell = ReadCoords(Bytes(input));
                        coords = Coords(cell.Item1[0] * 360d, 90d - cell.Item1[1] * 180d, this.Position(cell.Item2)[2], cell.Item2);
                        break;
                    case 60: // absolute to cell coordinates (percent)
                        var abs = ReadCoords(Bytes(input));
                        coords = Coords(abs.Item1[0] / 360d, (90d - abs.Item1[1]) / 180d, this.Position(abs.Item2)[2], abs.Item2);
                        break;
                    case 70:
                        var set = ReadCoords(Bytes(input));
                        set.Item1[2] = set.Item1[2] == -99d ? this.Position(set.Item2)[2] : set.Item1[2]; // -99: zoom left as it is
                        ok = set.Item1[2] >= 0 && set.Item1[2] <= 1;
                        if (ok)
                        {
                            this._coords[set.Item2] = set.Item1;
                        }

                        break;
                    case 80:
                        int sub = ImmersiveCell;
                        var get = CodedInputStream.CreateInstance(Bytes(input));
                        while (get.ReadTag(out uint t, out _))
                        {
                            if (t >> 3 == 10) sub = (int)get.ReadRawVarint32(); else get.SkipField();
                        }

                        var p = this.Position(sub);
                        coords = Coords(p[0], p[1], p[2], sub);
                        break;
                    case 90:
                        input.ReadRawVarint32();
                        divider = this.Divider();
                        break;
                    case 100: // zoom by an increment under a point of the immersive cell
                        var zoom = ReadCoords(Bytes(input));
                        var z = this.Position(ImmersiveCell);
                        z[2] = Math.Max(0, Math.Min(1, z[2] + zoom.Item1[2]));
                        break;
                    case 110:
                        var div = CodedInputStream.CreateInstance(Bytes(input));
                        while (div.ReadTag(out uint t, out _))
                        {
                            if (t >> 3 == 10) div.ReadDouble(ref this._dividerCenter); else div.SkipField();
                        }

                        // A divider pushed to an edge leaves one cell.
                        this.Layout = this._dividerCenter <= 0.05 ? ImmersiveOnly : this._dividerCenter >= 0.95 ? PanoramicOnly : PanoramicAndImmersive;
                        break;
                    case 120:
                        input.ReadRawVarint32();
                        layout = this.Layout;
                        break;
                    case 130:
                        int asked = (int)input.ReadRawVarint32();
                        ok = asked >= PanoramicOnly;
                        this.Layout = ok ? asked : this.Layout;
                        layout = this.Layout;
                        break;
                    default: // velocities, drag and indicators: taken as they come
                        input.SkipField();
                        break;
                }
            }

            var result = new MemoryStream();
            var output = CodedOutputStream.CreateInstance(result);
            output.WriteString(10, null, id);
            var action = new MemoryStream();
            var actionOut = CodedOutputStream.CreateInstance(action);
            actionOut.WriteBool(10, null, ok);
            actionOut.WriteString(20, null, ok ? "OK" : "Invalid value");
            output.WriteBytes(20, null, ByteString.CopyFrom(action.ToArray()));
            if (coords != null) output.WriteBytes(30, null, ByteString.CopyFrom(coords));
            if (divider != null) output.WriteBytes(40, null, ByteString.CopyFrom(divider));
            if (layout != null) output.WriteInt32(50, null, layout.Value);
            return result.ToArray();
        }

        private double[] Position(int cell) => this._coords.TryGetValue(cell, out var p) ? p : this._coords[cell] = new[] { 180d, 0d, 0d };

        private byte[] Divider()
        {
            var stream = new MemoryStream();
            var output = CodedOutputStream.CreateInstance(stream);
            output.WriteDouble(10, null, this._dividerHeight);
            output.WriteDouble(20, null, this._dividerCenter);
            output.WriteBool(30, null, false);
            return stream.ToArray();
        }

        private static byte[] Bytes(CodedInputStream input)
        {
            ByteString bytes = null;
            input.ReadBytes(ref bytes);
            return bytes.ToByteArray();
        }

        private static Tuple<double[], int> ReadCoords(byte[] message)
        {
            var xyz = new double[3];
            int sub = ImmersiveCell;
            var input = CodedInputStream.CreateInstance(message);
            while (input.ReadTag(out uint tag, out _))
            {
                int field = (int)(tag >> 3);
                if (field >= 10 && field <= 30) input.ReadDouble(ref xyz[field / 10 - 1]);
                else if (field == 40) sub = (int)input.ReadRawVarint32();
                else input.SkipField();
            }

            return Tuple.Create(xyz, sub);
        }

        private static byte[] Coords(double x, double y, double z, int sub)
        {
            var stream = new MemoryStream();
            var output = CodedOutputStream.CreateInstance(stream);
            output.WriteDouble(10, null, x);
            output.WriteDouble(20, null, y);
            output.WriteDouble(30, null, z);
            output.WriteInt32(40, null, sub);
            return stream.ToArray();
        }
    }
}
