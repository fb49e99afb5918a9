/*
 * Sends requests to zeroed camera and vision objects and checks what result codes come back. It
 * also checks where replies and event times are written into host-side memory.
 */
using Xunit;

public unsafe class RequestTests
{
    [Fact]
    public void UnsupportedRequestsAnswerBadParameterAndRepliesReachTheHost()
    {
        using (Native native = new Native())
        {
            CqhValdaRenCamera* camera = native.New<CqhValdaRenCamera>();
            CqhValdaRenVision* vision = native.New<CqhValdaRenVision>();
            // Both reset and key-frame requests on these objects answer bad parameter.
            Assert.Equal(e_QSR_RESULT.e_QSR_BAD_PARAMETER, Module1.ValdaRenCameraResetCamera(camera, 1u));
            Assert.Equal(e_QSR_RESULT.e_QSR_BAD_PARAMETER, Module1.VisionRequestKeyFrame(vision, 0u, 1u));

            // The vision accepts the reset request but stores its reply, a bad-parameter result
            // with request id 42, at bytes 872 and 876.
            Assert.Equal(e_QSR_RESULT.e_QSR_OK, Module1.VisionRequestCameraReset(vision, 0u, 42u));
            Assert.Equal((int)e_QSR_RESULT.e_QSR_BAD_PARAMETER, *(int*)((byte*)vision + 872));
            Assert.Equal(42u, *(uint*)((byte*)vision + 876));

            CqhCamera* hostCamera = native.New<CqhCamera>();
            camera->m_hDevicePrivate = hostCamera;
            s_QS_Time* eventTime = (s_QS_Time*)native.Bytes(16);
            Module1.ReportEventTime(camera, eventTime);
            // The event time pointer lands two pointer-widths into the host camera.
            Assert.True(*(s_QS_Time**)((byte*)hostCamera + 2 * sizeof(void*)) == eventTime);

            CqhHardware.Message* message = (CqhHardware.Message*)native.Bytes(44);
            Module1.SetMessageResult(message, e_QSR_RESULT.e_QSR_CONNECTION_FAILED);
            Assert.Equal((int)e_QSR_RESULT.e_QSR_CONNECTION_FAILED, *(int*)((byte*)message + 40));
        }
    }
}
