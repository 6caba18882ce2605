/* Stand-in for the phone app's native library unity-transfer-lib (the phone app is not rebuilt).
 * It keeps the callbacks that the scripts register and exports one function for each, with which the
 * host side (the example, the tests) hands a pointer to a face-data struct, a camera frame or a face
 * result to that callback. Each returns 1 when a callback was registered, else 0. */
typedef void (*unity_callback)(void *data);

static unity_callback face_transfer;
static unity_callback camera_render;
static unity_callback face_detected;

void setFaceTransferByUnity(unity_callback cb) { face_transfer = cb; }
void UnitySetCameraRenderFuc(unity_callback cb) { camera_render = cb; }
void UnitySetOnFaceDetectedFuc(unity_callback cb) { face_detected = cb; }

static int deliver(unity_callback cb, void *data)
{
    if (!cb)
        return 0;
    cb(data);
    return 1;
}

int transferFaceData(void *faceData) { return deliver(face_transfer, faceData); }
int transferCameraFrame(void *frame) { return deliver(camera_render, frame); }
int transferFaceDetected(void *result) { return deliver(face_detected, result); }
