/*
 * Checks how a TempUcModelView row reacts to Press text typed by the user and to unit changes
 * raised by the shared UnitModelView. The constructor wires the row to the TempUnitChange and
 * PressUnitChange events and counts each PressChangeEvent in pressChanges. Each test can then tell
 * a user edit, which raises the event, from a rewrite caused by a unit change, which must not.
 * CalPress keeps the value that unit changes leave in place.
 */
using Xunit;

namespace MiteBex.Tests
{
    /// <summary>
    /// The temperature/pressure rows of the SF6 page: TempUcModelView joined to the shared
    /// UnitModelView as TempPressUC joins them.
    /// </summary>
    public class TempPressTests
    {
        readonly UnitModelView units;
        readonly TempUcModelView row;
        int pressChanges;

        /// <summary>
        /// xUnit builds a new instance for each test, so this wiring runs fresh each time.
        /// unitModelView is cleared first, so GetTempUnitModelView does not return an object an
        /// earlier test changed.
        /// </summary>
        public TempPressTests()
        {
            UnitModelView.unitModelView = null;
            units = UnitModelView.GetTempUnitModelView();
            row = new TempUcModelView();
            units.TempUnitChange += row.TempUnitChange;
            units.PressUnitChange += row.PressUnitChange;
            row.PressChangeEvent += changed => pressChanges++;
        }

        [Fact]
        public void APressureUnitChangeRewritesPressAndKeepsCalPressWithoutAnEvent()
        {
            // The first Press set raises one event. PressIsChange is then cleared by hand to see
            // whether a unit change sets it again.
            row.Press = "0.5782";
            Assert.Equal(1, pressChanges);
            row.PressIsChange = false;

            // From 0.5782, unit "1" gives 5.782 and unit "0" gives 578200, while CalPress stays
            // 0.5782.
            units.PressUnit = "1";
            Assert.Equal("5.782", row.Press);
            units.PressUnit = "0";
            Assert.Equal("578200", row.Press);

            Assert.Equal(0.5782, row.CalPress, 6);
            Assert.Equal(1, pressChanges);
            Assert.False(row.PressIsChange);
        }

        [Fact]
        public void ATemperatureUnitChangeRewritesTemp()
        {
            units.TempUnit = "1";
            // Under the starting unit "0" the row reads 20.00. Units "1" and "2" give 68.00 and
            // 293.15, and going back to "0" restores 20.00.
            Assert.Equal("68.00", row.Temp);
            units.TempUnit = "2";
            Assert.Equal("293.15", row.Temp);
            units.TempUnit = "0";
            Assert.Equal("20.00", row.Temp);
        }

        [Fact]
        public void ARealPressureChangeRaisesTheEventWhileLiquefiedDoesNot()
        {
            units.PressUnit = "1";
            // Under unit "1" the text 6 means a CalPress of 0.6, the same factor of ten as in the
            // first test.
            row.Press = "6";
            Assert.Equal(1, pressChanges);
            Assert.True(row.PressIsChange);
            Assert.Equal(0.6, row.CalPress, 6);

            // The liquefied text 液化 is kept as it is, raises no event and leaves CalPress at 0.6.
            row.Press = "液化";
            Assert.Equal("液化", row.Press);
            Assert.Equal(1, pressChanges);
            Assert.Equal(0.6, row.CalPress, 6);

            // Text that is not a number is blanked, and that does count as a change.
            row.Press = "abc";
            Assert.Equal("", row.Press);
            Assert.Equal(2, pressChanges);
        }

        [Fact]
        public void ALiquefiedRowKeepsItsTextThroughAPressureUnitChange()
        {
            row.Press = "0.6";
            row.Press = "液化";
            row.PressIsChange = false;

            // A unit change leaves a liquefied row's text, flag and CalPress as they were.
            units.PressUnit = "1";
            Assert.Equal("液化", row.Press);
            Assert.Equal(1, pressChanges);
            Assert.False(row.PressIsChange);
            Assert.Equal(0.6, row.CalPress, 6);
        }
    }
}
