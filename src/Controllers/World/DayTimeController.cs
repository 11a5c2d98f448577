using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
	public class DayTimeController : MonoBehaviour
	{
    public TOD_Sky SkyController;
		public GameObject SkyboxCamera;
		private WorldController _worldController;
    private float _cyclePercentSmooth;
    private GameManager _gameManager;

    public void Init(GameManager gameManager)
    {
	    _gameManager = gameManager;
      _worldController = gameManager.WorldController;
      InitSkyController();
    }

    private void InitSkyController()
    {
      SkyController = FindObjectOfType<TOD_Sky>();
      
      if (SkyController != null)
      {
        var camera = SkyController.gameObject.GetComponentInChildren<Camera>();
        if (camera != null)
        {
			SkyboxCamera = camera.gameObject;
#if !UNITY_EDITOR && (UNITY_IOS || UNITY_ANDROID)
		  SkyboxCamera.SetActive(false);
#endif
		}
      }
    }

    private void Update()
    {
      if (_worldController != null && SkyController != null)
      {
        _cyclePercentSmooth = _worldController.GetDayNightCycleSmoothPercent();
        SkyController.Cycle.Hour = _cyclePercentSmooth * 24;
      }
    }
  }
}
