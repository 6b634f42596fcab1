/*
 * Wraps a ygopro card type bit field and reports whether it has neither the token bit nor the
 * skill bit set.
 */
namespace cardvisa
{
    /// <summary>
    /// 卡片类型-ygopro版
    /// </summary>
    public class CardTypeInfo
    {
        const long TYPE_TOKEN = 0x4000;
        const long TYPE_SKILL = 0x8000000;
        long cardType;

        public CardTypeInfo(long cardType)
        {
            this.cardType = cardType;
        }

        /// <summary>
        /// 是否为非TOKEN,SKILL卡
        /// </summary>
        public bool IsLegalType()
        {
            // Any set bit of either flag fails the check; for example, 0x4011 masked with
            // 0x8004000 gives 0x4000, which is not zero, so the result is false.
            return (cardType & (TYPE_TOKEN | TYPE_SKILL)) == 0;
        }
    }
}
