/// <summary>
/// Moves slot contents. The slots keep their own constraints; content, amount and emptiness trade
/// places.
/// </summary>
public class SlotCrl
{
    private static SlotCrl ins;
    public static SlotCrl Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new SlotCrl();
            }
            return ins;
        }
    }

    public void Swap(SlotSave a, SlotSave b)
    {
        BaseSave aContent = a.ContentSave;
        int aAmount = a.GetAmount();
        bool aEmpty = a.IsEmpty();
        Fill(a, b.ContentSave, b.GetAmount(), b.IsEmpty());
        Fill(b, aContent, aAmount, aEmpty);
    }

    void Fill(SlotSave slot, BaseSave content, int amount, bool isEmpty)
    {
        slot.ContentSave = content;
        slot.SetAmount(amount);
        if (isEmpty)
        {
            slot.SetEmpty();
        }
    }
}
