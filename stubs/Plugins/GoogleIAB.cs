// Stand-in for the Google in-app billing plugin (GoogleIAB): plain; nothing is ever bought.
using System;

public static class GoogleIAB
{
    public static void purchaseProduct(string sku)
    {
        Console.WriteLine("purchase of " + sku + " not paid");
    }
}
