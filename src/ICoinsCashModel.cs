/*
 * Wallet contract holding coins as BigDecimal and cash as long, with add, consume and balance
 * calls.
 */
using UnityEngine;
public interface ICoinsCashModel
{
	void ConsumeCoins(BigDecimal coins);

    void ConsumeCash(long cash);

    void AddCoins(BigDecimal coins);

    void AddCash(long cash);

	BigDecimal CurCoinsCount();

	long CurCash();

}
