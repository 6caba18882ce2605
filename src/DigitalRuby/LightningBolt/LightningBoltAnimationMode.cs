/*
 * Animation modes for a lightning bolt: none, random, loop or ping-pong.
 */
using System;
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public enum LightningBoltAnimationMode
    {
        None,
        Random,
        Loop,
        PingPong
    }
}
