/*
 * Holds a value as a TEA-encrypted string together with the static type it was created with, plus
 * the last plain value read or written. The operators change the left operand in place and return
 * that same instance, choosing their branch from the creation type. Get decrypts every time and
 * refreshes the cached plain value; GetFast returns the cached value when one exists.
 */
using System;

public class ACValue2 : ICloneable
{
    public string encryptedValue;
    /// <summary>
    /// Set only by Create; an instance made any other way has null here, so + falls to the string
    /// branch and -, * and / change nothing.
    /// </summary>
    Type valueType;
    object cachedValue;

    static Type intType = typeof(int);
    static Type floatType = typeof(float);
    static Type boolType = typeof(bool);
    static Type longType = typeof(long);
    static Type stringType = typeof(string);

    #region static operator
    public static ACValue2 operator +(ACValue2 a, object b)
    {
        var type = a.GetValueType();
        if (type == intType)
        {
            // b must be a boxed int exactly, and a boxed long or double throws
            // InvalidCastException; the float branches instead accept any b whose text parses as
            // float.
            a.Set(a.Get<int>() + (int)b);
        }
        else if (type == floatType)
        {
            a.Set(a.Get<float>() + float.Parse(b.ToString()));
        }
        else if (type == longType)
        {
            a.Set(a.Get<long>() + (long)b);
        }
        else
        {
            // Covers every type other than int, float and long, and appends b, which must be a
            // string or null or the cast throws.
            a.Set(a.Get<string>() + (string)b);
        }
        return a;
    }

    public static ACValue2 operator -(ACValue2 a, object b)
    {
        var type = a.GetValueType();
        if (type == intType)
        {
            a.Set(a.Get<int>() - (int)b);
        }
        else if (type == floatType)
        {
            a.Set(a.Get<float>() - float.Parse(b.ToString()));
        }
        else if (type == longType)
        {
            a.Set(a.Get<long>() - (long)b);
        }
        return a;
    }

    public static ACValue2 operator *(ACValue2 a, object b)
    {
        var type = a.GetValueType();
        if (type == intType)
        {
            a.Set(a.Get<int>() * (int)b);
        }
        else if (type == floatType)
        {
            a.Set(a.Get<float>() * float.Parse(b.ToString()));
        }
        else if (type == longType)
        {
            a.Set(a.Get<long>() * (long)b);
        }
        return a;
    }

    public static ACValue2 operator /(ACValue2 a, object b)
    {
        var type = a.GetValueType();
        if (type == intType)
        {
            a.Set(a.Get<int>() / (int)b);
        }
        else if (type == floatType)
        {
            a.Set(a.Get<float>() / float.Parse(b.ToString()));
        }
        else if (type == longType)
        {
            a.Set(a.Get<long>() / (long)b);
        }
        return a;
    }
    #endregion

    public void Set(object value)
    {
        encryptedValue = TEA.Encrypt(value + string.Empty);
        // The cache keeps the argument's runtime type, so Set(5) followed by GetFast<float> throws
        // InvalidCastException when unboxing.
        cachedValue = value;
    }

    Type GetValueType()
    {
        return valueType;
    }

    public T Get<T>()
    {
        var decryptedStr = TEA.Decrypt(encryptedValue);
        var value = (T)ParseValue<T>(decryptedStr);
        cachedValue = value;
        return value;
    }

    public T GetFast<T>()
    {
        // Null until the first Get or Set, since Create leaves the cache empty.
        if (cachedValue == null)
        {
            return Get<T>();
        }
        return (T)cachedValue;
    }

    object ParseValue<T>(string decryptedStr)
    {
        var tt = typeof(T);
        if (tt == intType)
        {
            return int.Parse(decryptedStr);
        }
        if (tt == floatType)
        {
            return float.Parse(decryptedStr);
        }
        if (tt == boolType)
        {
            return bool.Parse(decryptedStr);
        }
        if (tt == longType)
        {
            return long.Parse(decryptedStr);
        }
        return decryptedStr;
    }

    public static ACValue2 Create<T>(T value)
    {
        return new ACValue2()
        {
            encryptedValue = TEA.Encrypt(value + string.Empty),
            valueType = typeof(T)
        };
    }

    /// <summary>
    /// The shallow copy shares the ciphertext string and cached object; the operators replace those
    /// fields rather than mutate them, so changing the clone leaves the original alone.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
