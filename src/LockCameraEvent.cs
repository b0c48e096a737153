/*
 * Void callback type; each invocation passes handlers one Boolean flag.
 */
using System;

public delegate void LockCameraEvent(Boolean isLock);
