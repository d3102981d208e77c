/// <summary>
/// Text lookup by key. There is no translation data, so a key reads as itself. Plain lazily
/// created instance.
/// </summary>
public class Language
{
    static Language ins;
    public static Language Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Language();
            }
            return ins;
        }
    }

    public string Get(string key)
    {
        return key;
    }

    /// <summary>
    /// The translated key filled with args, as string.Format.
    /// </summary>
    public string GetFormat(string key, params object[] args)
    {
        return string.Format(Get(key), args);
    }

    /// <summary>
    /// As GetFormat, but string args are translated too.
    /// </summary>
    public string GetFormatTranslate(string key, params object[] args)
    {
        object[] translated = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            string s = args[i] as string;
            translated[i] = s != null ? Get(s) : args[i];
        }
        return string.Format(Get(key), translated);
    }
}
