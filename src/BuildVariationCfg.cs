using System.Collections.Generic;

/// <summary>
/// The looks a structure can be built in besides the original.
/// </summary>
public class BuildVariationCfg : ConfigProperty
{
    public List<ZMCConst.BuildVarID> listBuildVarID = new List<ZMCConst.BuildVarID>();
}
