/*
 * A count paired with the key it counts (how many times an id stands in a list).
 */
public class CountedKey<TCount, TKey>
{
    public TCount count;
    public TKey key;

    public CountedKey(TCount count, TKey key)
    {
        this.count = count;
        this.key = key;
    }
}
