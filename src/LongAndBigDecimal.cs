/*
 * Pairs a long with a BigDecimal so both can be posted as one payload.
 */
using UnityEngine;

public class LongAndBigDecimal
{
    long data1;

    BigDecimal data2;

    public LongAndBigDecimal(long data1, BigDecimal data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public long Data1 { get => data1; set => data1 = value; }
    public BigDecimal Data2 { get => data2; set => data2 = value; }
}
