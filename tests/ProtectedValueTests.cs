/*
 * Checks the two protected-value types. ACValue2 holds only an encrypted string; its operators
 * change it in place and follow the type it was created with. ACValue carries an ordered type tag,
 * promotes mixed operands to the higher type and returns new values. These tests need no Boot.
 */
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Protected values keep only their TEA-encrypted text and do arithmetic as documented.
public class ProtectedValueTests : GameTest
{
    [Fact]
    public void ACValue2RoundTripsEncryptedAndOperatesInPlace()
    {
        ACValue2 coin = ACValue2.Create<int>(120);
        // The encrypted text holds no plain "120".
        Assert.DoesNotContain("120", coin.encryptedValue);
        Assert.Equal(120, coin.Get<int>());

        ACValue2 same = coin + 30;
        // The + operator returns the same instance after changing it, so coin and same are one
        // object.
        Assert.Same(coin, same);
        Assert.Equal(150, coin.Get<int>());
        coin = coin / 4;
        // Integer division: 150 / 4 = 37.
        Assert.Equal(37, coin.Get<int>());

        string json = JsonConvert.SerializeObject(coin);
        // JSON keeps the encrypted string, so a deserialized copy decrypts to the same 37.
        Assert.Equal(37, JsonConvert.DeserializeObject<ACValue2>(json).Get<int>());
    }

    [Fact]
    public void ACValue2OperatorsFollowTheCreatedType()
    {
        ACValue2 speed = ACValue2.Create<float>(1.5f);
        speed = speed * 2;
        Assert.Equal(3f, speed.Get<float>());

        ACValue2 time = ACValue2.Create<long>(10L);
        // A long value refuses an int operand with InvalidCastException.
        Assert.Throws<System.InvalidCastException>(() => time + 1);

        ACValue2 name = ACValue2.Create<string>("zom");
        // On strings, + appends, giving "zombie".
        name = name + "bie";
        name = name - "bie";
        Assert.Equal("zombie", name.Get<string>());
    }

    [Fact]
    public void ACValueMixesTypesByOrderAndLeavesOperandsUnchanged()
    {
        ACValue a = ACValue.Create<int>(7);
        ACValue b = ACValue.Create<int>(2);
        ACValue sum = a + ACValue.Create<float>(0.5f);
        Assert.Equal(ACValue.ACValueType_Ordered.Float, sum.valueType);
        // 7 + 0.5 promotes to Float and gives 7.5, while 7 / 2 stays int and gives 3; a itself is
        // left at 7.
        Assert.Equal(7.5f, sum.GetSecureValue<float>());
        Assert.Equal(3, (a / b).GetSecureValue<int>());
        Assert.Equal(7, a.GetUnsecureValue<int>());
        // Long ranks above Int, so long + int is Long.
        Assert.Equal(ACValue.ACValueType_Ordered.Long, (ACValue.Create<long>(1L) + b).valueType);

        ACValue text = ACValue.Create<string>("hp");
        Assert.Equal("hp2", (text + b).GetSecureValue<string>());
        // String + int concatenates to "hp2"; string - int returns null; int division by zero
        // throws.
        Assert.Null(text - b);
        Assert.Throws<System.DivideByZeroException>(() => a / ACValue.Create<int>(0));
    }

    [Fact]
    public void ACValueReadsAnotherTypeWithinTheCachedSecond()
    {
        EngineHost.Step(0.1f);
        ACValue a = ACValue.Create<int>(7);
        ACValue one = ACValue.Create<int>(1);
        Assert.Equal(8, (a + one).GetSecureValue<int>());
        // Reading the same sum twice gives the same 8, and a float read right after still gives
        // 7.5.
        Assert.Equal(8, (a + one).GetSecureValue<int>());
        Assert.Equal(7.5f, (a + ACValue.Create<float>(0.5f)).GetSecureValue<float>());
    }

    [Fact]
    public void ACValueSetValueRefusesAnotherType()
    {
        ACValue hp = ACValue.Create<int>(5);
        // SetValue with a float on an int value leaves it at 5; SetValue_Fast takes the other
        // value's content, giving 8.
        hp.SetValue<float>(9f);
        Assert.Equal(5, hp.GetUnsecureValue<int>());
        hp.SetValue_Fast(ACValue.Create<int>(8));
        Assert.Equal(8, hp.GetUnsecureValue<int>());
    }
}
