/*
 * A config property holding the tutorials as Tutorial entries.
 */
using System.Collections.Generic;

public class TutorialCfg : ConfigProperty
{
    public List<Tutorial> listTut = new List<Tutorial>();
}
