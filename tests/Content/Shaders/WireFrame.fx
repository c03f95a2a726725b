// Test data: the parameters that WireFrameEffect sets.
float4x4 World;
float4x4 View;
float4x4 Projection;
float4 WireColor;

technique WireFrame
{
    pass Pass1
    {
    }
}
