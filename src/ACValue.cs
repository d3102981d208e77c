/*
 * Stores a number or text only as a TEA-encrypted string plus a type tag, and decrypts it on
 * demand. Create and SetValue turn a value into text and encrypt it, and the getters decrypt that
 * text and parse it back into the requested type. GetSecureValue decrypts afresh only when its
 * interval has passed; otherwise it falls back to GetUnsecureValue, which keeps a decrypted copy
 * until a setter marks it stale. The arithmetic operators read both operands through
 * GetSecureValue in a common type and return a new instance built by Create, leaving both operands
 * unchanged.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ACValue
{
    /// <summary>
    /// Declaration order is the promotion order used by GetMasterValueType (Int, Long, Float,
    /// String), so mixing two kinds yields the later one.
    /// </summary>
    public enum ACValueType_Ordered
    {
        Int,
        Long,
        Float,
        String,

    }

    public enum ACOperator
    {
        Add,
        Sub,
        Mul,
        Div
    }

    /// <summary>
    /// Ciphertext of the value's text form; with valueType it is the public state Unity serializes,
    /// while the cache and timestamp start over at run time.
    /// </summary>
    public string encryptedValue;
    public ACValueType_Ordered valueType;

    /// <summary>
    /// Last value decrypted by GetUnsecureValue, boxed as whichever T was asked for; the fresh path
    /// of GetSecureValue does not write it.
    /// </summary>
    object cachedValue;
    float markTime;                             // time stemp use for store
    const float constIntervalSec = 1;           // update value once a sec for performance
    /// <summary>
    /// Starts true so the first GetUnsecureValue call decrypts; both setters raise it again.
    /// </summary>
    bool valueChanged = true;

    Type intType = typeof(int);
    Type floatType = typeof(float);
    Type longType = typeof(long);
    Type stringType = typeof(string); 
    

    #region static operator 
    public static ACValue operator+ (ACValue a, ACValue b)
    {
        // Both operands are read in the promoted type, e.g. Int 2 + Float 1.5 is computed as 2f +
        // 1.5f and returns a Float ACValue holding 3.5.
        var masterValueType = GetMasterValueType(a, b);
        return OperatorOn2ACValue(a, b, masterValueType, ACOperator.Add);
    }

    public static ACValue operator- (ACValue a, ACValue b)
    {
        var masterValueType = GetMasterValueType(a, b);
        return OperatorOn2ACValue(a, b, masterValueType, ACOperator.Sub);
    }

    public static ACValue operator* (ACValue a, ACValue b)
    {
        var masterValueType = GetMasterValueType(a, b);
        return OperatorOn2ACValue(a, b, masterValueType, ACOperator.Mul);
    }

    public static ACValue operator/ (ACValue a, ACValue b)
    {
        var masterValueType = GetMasterValueType(a, b);
        return OperatorOn2ACValue(a, b, masterValueType, ACOperator.Div);
    }

    #endregion

    #region static private

    /// <summary>
    /// Returns String whenever a is String, whatever b is; otherwise the later of the two types in
    /// enum order, so Int with Long gives Long and Long with String gives String.
    /// </summary>
    static ACValueType_Ordered GetMasterValueType(ACValue a, ACValue b)
    {
        ACValueType_Ordered masterValueType = ACValueType_Ordered.String;
        if (a.valueType != ACValueType_Ordered.String)
        {
            if (a.valueType < b.valueType)
                masterValueType = b.valueType;
            else
                masterValueType = a.valueType;
        }
        return masterValueType;
    }


    /// <summary>
    /// Reads each operand with GetSecureValue of the promoted type, which parses the other
    /// operand's text as that type (an Int stored as "3" parses fine as float); Create infers T
    /// from the result, so the returned value carries the promoted type.
    /// </summary>
    static ACValue OperatorOn2ACValue(ACValue a, ACValue b, ACValueType_Ordered masterValueType, ACOperator oper)
    {
        switch (masterValueType)
        {
            case ACValueType_Ordered.Int:
                {
                    if (oper == ACOperator.Add)
                    {
                        return Create(a.GetSecureValue<int>() + b.GetSecureValue<int>());
                    }
                    else if (oper == ACOperator.Sub)
                    {
                        return Create(a.GetSecureValue<int>() - b.GetSecureValue<int>());
                    }
                    else if (oper == ACOperator.Mul)
                    {
                        return Create(a.GetSecureValue<int>() * b.GetSecureValue<int>());
                    }
                    else if (oper == ACOperator.Div)
                    {
                        // Integer division truncates toward zero, and a zero divisor throws
                        // DivideByZeroException here and in the Long case; the Float case yields
                        // infinity or NaN instead.
                        return Create(a.GetSecureValue<int>() / b.GetSecureValue<int>());
                    }
                }
                break;
            case ACValueType_Ordered.Long:
                {
                    if (oper == ACOperator.Add)
                    {
                        return Create(a.GetSecureValue<long>() + b.GetSecureValue<long>());
                    }
                    else if (oper == ACOperator.Sub)
                    {
                        return Create(a.GetSecureValue<long>() - b.GetSecureValue<long>());
                    }
                    else if (oper == ACOperator.Mul)
                    {
                        return Create(a.GetSecureValue<long>() * b.GetSecureValue<long>());
                    }
                    else if (oper == ACOperator.Div)
                    {
                        return Create(a.GetSecureValue<long>() / b.GetSecureValue<long>());
                    }
                }
                break;

            case ACValueType_Ordered.Float:
                {
                    if (oper == ACOperator.Add)
                    {
                        return Create(a.GetSecureValue<float>() + b.GetSecureValue<float>());
                    }
                    else if (oper == ACOperator.Sub)
                    {
                        return Create(a.GetSecureValue<float>() - b.GetSecureValue<float>());
                    }
                    else if (oper == ACOperator.Mul)
                    {
                        return Create(a.GetSecureValue<float>() * b.GetSecureValue<float>());
                    }
                    else if (oper == ACOperator.Div)
                    {
                        return Create(a.GetSecureValue<float>() / b.GetSecureValue<float>());
                    }
                }
                break;
            case ACValueType_Ordered.String:
                {
                    if (oper == ACOperator.Add)
                    {
                        // Concatenates the text forms, so Int 2 plus String "x" gives String "2x".
                        return Create(a.GetSecureValue<String>() + b.GetSecureValue<String>());
                    }
                }
                break;
        }

        // Reached for Sub, Mul or Div on String operands, which therefore return null.
        return null;
    }

    #endregion

    #region static public

    /// <summary>
    /// use static Create function to make an ACValue
    /// </summary>
    /// <returns>The create.</returns>
    /// <param name="value">Value.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static ACValue Create<T>(T value)
    {
        var newValue = new ACValue();
        newValue.encryptedValue = TEA.Encrypt(value + string.Empty);        // add empty string to make value convert to string
        // The tag comes from the static type T, not the runtime type, so Create<object>(5) is
        // tagged String.
        newValue.valueType = newValue.GetACValueType(value);
        return newValue;
    }

    #endregion


    #region public functions 

    /// <summary>
    /// Get the cached value, decrypted again only after the value changed
    /// </summary>
    /// <returns>The cached value.</returns>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T GetUnsecureValue<T>() 
    {
        // The cache is refreshed after a Set, and when another T is asked than the one cached.
        if (valueChanged || !(cachedValue is T))
        {
            // After this branch cachedValue holds a T, so the cast below succeeds.
            cachedValue = GetIntermediateObject<T>(TEA.Decrypt(encryptedValue));
            valueChanged = false;
        }

        // Alternating requests for different T, such as int then float, each fail the is-T test
        // and decrypt again.
        return (T)cachedValue;
    }

    /// <summary>
    /// Get the value with TEA secure, use only on certain point you want it to be secure
    /// </summary>
    /// <returns>The secure value.</returns>
    /// <param name="intervalSec">Interval sec.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T GetSecureValue<T>(float intervalSec = -1)
    {
        // The default -1 means the one-second interval; any other value is used as given, and 0
        // makes every call decrypt.
        if (intervalSec == -1)
            intervalSec = constIntervalSec;

        // markTime is 0 only before the first fresh decryption, so the first call always decrypts.
        // With the default interval, calls at 10.0 s and 10.4 s decrypt and then go through
        // GetUnsecureValue; a call at 11.2 s decrypts again.
        if (markTime != 0 && intervalSec != -1)
        {
            if (Time.realtimeSinceStartup - markTime < intervalSec)
            {
                return GetUnsecureValue<T>();

            }
        }

        // One timestamp is shared by every T, so a fresh read as one type also opens the cached
        // window for reads as other types.
        markTime = Time.realtimeSinceStartup;
        var decryptedStr = TEA.Decrypt(encryptedValue); // use for relax time
        return GetIntermediateObject<T>(decryptedStr);
    }

    /// <summary>
    /// Sets the value from an ACValue, use for high performance
    /// </summary>
    /// <param name="newValue">New value.</param>
    public void SetValue_Fast(ACValue newValue)
    {
        // Copies the ciphertext as is, with no re-encryption; a type mismatch only logs and leaves
        // this value unchanged.
        if (valueType != newValue.valueType)
        {
            Debug.LogError("ac value tyupe not match");
            return;
        }

        encryptedValue = newValue.encryptedValue;
        valueChanged = true;

    }

    /// <summary>
    /// Sets the value, use for simplicity
    /// </summary>
    /// <param name="newValue">New value.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public void SetValue<T>(T newValue)
    {
        // Compared by static type: SetValue(5) on a Float value is rejected because int is not
        // float, so pass 5f.
        if (valueType != GetACValueType(newValue))
        {
            Debug.LogError("ac value tyupe not match");
            return;
        }

        encryptedValue = TEA.Encrypt(newValue + string.Empty);
        valueChanged = true;
    }
    #endregion

    #region private functions
    T GetIntermediateObject<T>(string decryptedStr)
    {
        var tt = typeof(T);
        if (tt == intType)
        {
            // A parse failure throws FormatException, e.g. int.Parse of a Float value's text
            // "2.5"; a Long value too large for int throws OverflowException.
            return (T)(object)int.Parse(decryptedStr);
        }
        else if (tt == floatType)
        {
            return (T)(object)float.Parse(decryptedStr);
        }
        else if (tt == longType)
        {
            return (T)(object)long.Parse(decryptedStr);
        }

        // Every other T gets the decrypted string, so T must be string or object here or the cast
        // throws InvalidCastException.
        return (T)(object)decryptedStr;
    }

    /// <summary>
    /// The value argument only drives type inference; typeof(T) alone decides the tag, and anything
    /// but int, float or long maps to String.
    /// </summary>
    ACValueType_Ordered GetACValueType<T>(T value)
    {
        var tt = typeof(T);
        if (tt == typeof(int))
            return ACValueType_Ordered.Int;
        if (tt == typeof(float))
            return ACValueType_Ordered.Float;
        if (tt == typeof(long))
            return ACValueType_Ordered.Long;
        return ACValueType_Ordered.String;
    }
    #endregion

}
