/*
 * Initializer that loads its configured scenes through a new SceneLoader. It counts as finished
 * once that loader finishes and reports unfinished before Initialize runs.
 */
using UnityEngine;

public class SceneInitializer : Initializer
{
    [SerializeField]
    private string[] scenesToLoad;
    
    public override bool Finished 
    {
        get { return loader != null && loader.Finished; }
    }
    
    public override void Initialize()
    {
        loader = new SceneLoader();
        loader.Load( scenesToLoad );
    }
    private SceneLoader loader;
}
