// Draws in one Color.
float4x4 World;
float4x4 View;
float4x4 Projection;
float4 Color;

float4 VertexShaderFunction(float4 position : POSITION0) : POSITION0
{
    return mul(mul(mul(position, World), View), Projection);
}

float4 PixelShaderFunction() : COLOR0
{
    return Color;
}

technique Uniform
{
    pass Pass1
    {
        VertexShader = compile vs_2_0 VertexShaderFunction();
        PixelShader = compile ps_2_0 PixelShaderFunction();
    }
}
