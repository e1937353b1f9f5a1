// Stand-in for the app store's billing (not a store's code). It answers unpaid, a second after it
// is asked: no price, no purchase, nothing to restore. Only a test's own call to markPaid makes it
// answer paid.
using System;

public static class Store
{
    static bool paid;

    public static void markPaid(bool isPaid) => paid = isPaid;

    public static string getPrice() => string.Empty;

    public static void purchase(Action<bool> answer) => LeanTween.delayedCall(1f, () => answer(paid));

    public static void restore(Action<bool> answer) => LeanTween.delayedCall(1f, () => answer(paid));
}
