using System;public enum LeanProp{	position,localPosition,x,	y,	z,	localX,	localY,	localZ,	scale,color}namespace DentedPixel{public class LeanDummy{    public LeanDummy() {    }}}
