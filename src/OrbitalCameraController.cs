/// <summary>
/// The level's camera, orbiting the planet.
/// </summary>
public class OrbitalCameraController : Singleton<OrbitalCameraController>
{
}
