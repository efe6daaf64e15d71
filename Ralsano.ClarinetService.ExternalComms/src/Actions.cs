/*
 * Names the operations a request can ask for; RequestResult carries one in TaskAction so each
 * reply can be matched to its kind of request.
 */
using Ralsano.Clarinet.DataAccess;

namespace Ralsano.ClarinetService.ExternalComms
{
    public enum Actions
    {
        AddDevice, EditDevice, RemoveDevice,
        PrepJob, LoadJob, LoadGroup, LoadCiff,
        Test, UpdateShifts, WriteSettings,
        AddGroup, EditGroup, DeleteGroup,
        AddScanPoint, EditScanPoint, RemoveScanPoint,
        GetVersionInfo, ActivateLicense, WriteDBSettings, ReselectJobs, GeneratePreviews,
    }
}
