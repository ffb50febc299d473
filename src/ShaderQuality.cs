/*
 * Sets the global shader LOD cap once, in Start, from the engine quality level, using six
 * inspector values that by default rise with quality.
 */
using UnityEngine;

public class ShaderQuality : MonoBehaviour
{
    public int FastestLOD = 100;
    public int FastLOD = 150;
    public int SimpleLOD = 200;
    public int GoodLOD = 300;
    public int BeautifulLOD = 400;
    public int FantasticLOD = 500;

    public void Start()
    {
        int level = QualitySettings.GetQualityLevel();
        // A level index that matches no case leaves Shader.globalMaximumLOD unchanged; subshaders
        // whose LOD is above the cap are not used.
        switch (level)
        {
            case (int) Quality.Level.Fastest:
                Shader.globalMaximumLOD = FastestLOD;
                break;
            case (int) Quality.Level.Fast:
                Shader.globalMaximumLOD = FastLOD;
                break;
            case (int) Quality.Level.Simple:
                Shader.globalMaximumLOD = SimpleLOD;
                break;
            case (int) Quality.Level.Good:
                Shader.globalMaximumLOD = GoodLOD;
                break;
            case (int) Quality.Level.Beautiful:
                Shader.globalMaximumLOD = BeautifulLOD;
                break;
            case (int) Quality.Level.Fantastic:
                Shader.globalMaximumLOD = FantasticLOD;
                break;
        }
    }
}
