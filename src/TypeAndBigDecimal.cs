/*
 * Pairs a System.Type with a BigDecimal amount so both can be passed as one payload.
 */
using System;
using UnityEngine;

public class TypeAndBigDecimal
{
    Type data1;

    BigDecimal data2;

    public TypeAndBigDecimal() { }

    public TypeAndBigDecimal(Type data1, BigDecimal data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public Type Data1 { get => data1; set => data1 = value; }
    public BigDecimal Data2 { get => data2; set => data2 = value; }
}
