/*
 * Checks that monster and spell types pass IsLegalType while types carrying the token or skill bit
 * fail.
 */
using Xunit;

namespace cardvisa.Tests
{
    public class CardTypeInfoTest
    {
        [Fact]
        public void TokenAndSkillAreNotLegal()
        {
            Assert.True(new CardTypeInfo(0x11).IsLegalType());      //通常怪兽
            Assert.True(new CardTypeInfo(0x2).IsLegalType());       //魔法
            Assert.False(new CardTypeInfo(0x4011).IsLegalType());   //TOKEN
            Assert.False(new CardTypeInfo(0x8000000).IsLegalType()); //SKILL
        }
    }
}
