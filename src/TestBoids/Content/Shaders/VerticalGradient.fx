// A vertical gradient from TopColor to BottomColor over the quad.
float4x4 World;
float4x4 View;
float4x4 Projection;
float4 TopColor;
float4 BottomColor;

struct VertexShaderOutput
{
    float4 Position : POSITION0;
    float2 TexCoord : TEXCOORD0;
};

VertexShaderOutput VertexShaderFunction(float4 position : POSITION0, float2 texCoord : TEXCOORD0)
{
    VertexShaderOutput output;
    output.Position = mul(mul(mul(position, World), View), Projection);
    output.TexCoord = texCoord;
    return output;
}

float4 PixelShaderFunction(float2 texCoord : TEXCOORD0) : COLOR0
{
    return lerp(TopColor, BottomColor, texCoord.y);
}

technique VerticalGradient
{
    pass Pass1
    {
        VertexShader = compile vs_2_0 VertexShaderFunction();
        PixelShader = compile ps_2_0 PixelShaderFunction();
    }
}
