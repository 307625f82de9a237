using EVMETOR.Middleware.Models.Sys;

namespace EVMETOR.Middleware.Services.Sys
{
    public interface ISysParameterService
    {
        string GetSysParmsValue(string key);

        GeneralSettingModel GetGeneralSetting(string posNo);
    }
}
