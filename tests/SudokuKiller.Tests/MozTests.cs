/*
 * Checks Moz.Add: it accepts each new pair of first two arguments and refuses a pair it has seen
 * before when the last argument is 2, but accepts that pair again when the last argument is 1.
 */
using SudokuKiller;
using Xunit;

namespace SudokuKiller.Tests
{
    public class MozTests
    {
        [Fact]
        public void FirstTryIsRecordedAndItsRepeatRefused()
        {
            Moz moz = new Moz();

            Assert.True(moz.Add(10, 4, 1, 2));
            Assert.True(moz.Add(10, 5, 1, 2));
            Assert.True(moz.Add(11, 4, 1, 2));
            Assert.False(moz.Add(10, 4, 2, 2));
        }

        [Fact]
        public void RepeatedTryIsAcceptedInACellWithOneCandidate()
        {
            Moz moz = new Moz();
            moz.Add(10, 4, 1, 2);

            Assert.True(moz.Add(10, 4, 2, 1));
        }
    }
}
