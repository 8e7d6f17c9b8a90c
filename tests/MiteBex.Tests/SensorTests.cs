/*
 * Runs GageEntity and ComPort the way the sensor page does, against the sf6_sensor.py process that
 * StandIn starts on a pseudo-terminal, and adds one ShowViewModel check. Each sensor test opens
 * its own ComPort on the link StandIn returns. It searches with GetAddr from 0, then reads or
 * moves the sensor at the address it found. The using declaration kills the process when the test
 * ends. The expected readings are the numbers passed to StandIn.Sensor, so a mismatch points at
 * decoding rather than at the data.
 */
using System.Threading;
using Xunit;

namespace MiteBex.Tests
{
    /// <summary>
    /// The sensor page's jobs, called as ThirdViewModel calls them, against the sensor stand-in.
    /// </summary>
    public class SensorTests
    {
        static ComPort OpenPort(string port)
        {
            var comPort = new ComPort("hh", port, "9600", "8", "None", "1", 500);
            // Asserting Open here makes a missing pseudo-terminal fail the test at once, not at
            // the first read.
            Assert.True(comPort.Open());
            return comPort;
        }

        [Fact]
        public void GetAddrFindsTheSensorAndGetValueDecodesItsReading()
        {
            using var sensor = StandIn.Sensor(7, 20.5, 0.6, 0.5523);
            var comPort = OpenPort(sensor.Port);
            GageEntity gage = new LoraEntity();

            // GetAddr with 0 searches for the sensor and, on success, stores the address it found
            // in SlaveID. Here that is the 7 given to StandIn.Sensor.
            Assert.True(gage.GetAddr(comPort, 0));
            Assert.Equal(7, gage.SlaveID);

            GageEntity reading = gage.GetValue(comPort, gage.SlaveID);
            Assert.Equal(20.5f, reading.TempValue);
            Assert.Equal(0.6f, reading.PressValue);
            Assert.Equal(0.5523f, reading.DensityValue);
            Assert.NotEmpty(reading.ColDateTime);
            // A second read returns a new object, so a caller can keep an earlier reading while
            // taking the next one.
            Assert.NotSame(reading, gage.GetValue(comPort, gage.SlaveID));
            comPort.Close();
        }

        [Fact]
        public void GetValueDecodesANegativeTemperature()
        {
            using var sensor = StandIn.Sensor(3, -12.34, 0.45, 0.41);
            var comPort = OpenPort(sensor.Port);
            // NewIsoEntity adds nothing to LoraEntity, so this shows the 6016D choice decodes the
            // same frames.
            GageEntity gage = new NewIsoEntity();

            Assert.True(gage.GetAddr(comPort, 0));
            GageEntity reading = gage.GetValue(comPort, gage.SlaveID);
            // A negative value checks that the sign survives decoding, which a positive reading
            // would not show.
            Assert.Equal(-12.34f, reading.TempValue);
            Assert.Equal(0.45f, reading.PressValue);
            comPort.Close();
        }

        [Fact]
        public void SetAddrMovesTheSensorSoTheOldAddressNoLongerAnswers()
        {
            using var sensor = StandIn.Sensor(7, 20, 0.6, 0.55);
            var comPort = OpenPort(sensor.Port);
            GageEntity gage = new LoraEntity();
            Assert.True(gage.GetAddr(comPort, 0));

            // On success SetAddr also moves SlaveID to the new address.
            Assert.True(gage.SetAddr(comPort, gage.SlaveID, 12));
            Assert.Equal(12, gage.SlaveID);
            // GetValue gives null when no reply arrives within the port's timeout, which is how
            // the old address shows it no longer answers.
            Assert.Null(gage.GetValue(comPort, 7));
            Assert.NotNull(gage.GetValue(comPort, 12));
            comPort.Close();
        }

        [Fact]
        public void GetAddrGivesFalseWhenNothingAnswers()
        {
            // /dev/ptmx opens a new pseudo-terminal with nothing at its other end.
            var comPort = OpenPort("/dev/ptmx");
            GageEntity gage = new LoraEntity();

            // With nothing at the other end the search times out, GetAddr returns false and
            // SlaveID keeps its initial 0.
            Assert.False(gage.GetAddr(comPort, 0));
            Assert.Equal(0, gage.SlaveID);
            comPort.Close();
        }

        [Fact]
        public void OpenGivesFalseForAPortThatDoesNotExistAndTrueOnceTheNameIsFixed()
        {
            var comPort = new ComPort("hh", "/dev/ttyMiteBexMissing", "9600", "8", "None", "1", 500);
            Assert.False(comPort.Open());

            // Open reads the public comPortNo field, so the same ComPort can be opened again once
            // the name is corrected.
            comPort.comPortNo = "/dev/ptmx";
            Assert.True(comPort.Open());
            comPort.Close();
        }

        [Fact]
        public void BeginAsynReceiveDeliversEachReplyOnceAfterAStopAndAfterAReopen()
        {
            using var sensor = StandIn.Sensor(7, 20, 0.6, 0.55);
            var comPort = OpenPort(sensor.Port);
            int received = 0;
            // Counts bytes rather than calls, so a reply split over two deliveries still adds up,
            // while a handler attached twice would double the total.
            ComPort.DataReceivedHandler handler = data => Interlocked.Add(ref received, data.Length);
            void QueryAddress(int expected)
            {
                comPort.Write(new byte[] { 0x00, 0x04, 0xff, 0x00, 0x00, 0x01, 0x00, 0x0f });
                // Polls up to 40 times, 50 ms apart (about two seconds), and stops as soon as the
                // expected total is reached.
                for (int i = 0; i < 40 && received < expected; i++)
                {
                    Thread.Sleep(50);
                }
                // The extra wait gives a duplicate delivery time to arrive, so Equal catches a
                // second handler instead of passing early.
                Thread.Sleep(300);
                Assert.Equal(expected, received);
            }

            // Begin, Stop, Begin: after a stop, a new Begin must leave exactly one delivery
            // running. The totals of 7 and 14 mean one 7-byte reply per query.
            comPort.BeginAsynReceive(handler);
            comPort.StopAsynReceive();
            comPort.BeginAsynReceive(handler);
            QueryAddress(7);

            // After Close and Open the earlier subscription must not deliver too, or the total
            // after the second query would exceed 14.
            comPort.Close();
            Assert.True(comPort.Open());
            comPort.BeginAsynReceive(handler);
            QueryAddress(14);
            comPort.Close();
        }

        [Fact]
        public void ShowMessageKeepsTheLastTextWhenGivenABlankOne()
        {
            var dialog = new ShowViewModel();
            dialog.ShowMessage("地址搜索失败", 0, "请知悉");
            dialog.IsShowDialog = false;

            // A blank text still sets IsShowDialog to true but leaves ShowMess at the previous
            // message.
            dialog.ShowMessage(" ");
            Assert.True(dialog.IsShowDialog);
            Assert.Equal("地址搜索失败", dialog.ShowMess);
        }
    }
}
