/*
 * Workgroup codes with DEFAULT at zero and NONE at three.
 */
namespace ValdeTra.Mpp {
    public enum MPPWorkgroupEnum {
        DEFAULT = 0,
        PROJECT_SERVER = 1,
        E_MAIL_ONLY = 2,
        NONE = 3
    };

}
