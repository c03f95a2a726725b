// Draws the part of Texture given by UVScale and UVOffset, faded by Alpha.
float4x4 World;
float4x4 View;
float4x4 Projection;
texture Texture;
float2 UVScale;
float2 UVOffset;
float Alpha;

sampler TextureSampler = sampler_state
{
    Texture = <Texture>;
};

struct VertexShaderOutput
{
    float4 Position : POSITION0;
    float2 TexCoord : TEXCOORD0;
};

VertexShaderOutput VertexShaderFunction(float4 position : POSITION0, float2 texCoord : TEXCOORD0)
{
    VertexShaderOutput output;
    output.Position = mul(mul(mul(position, World), View), Projection);
    output.TexCoord = texCoord * UVScale + UVOffset;
    return output;
}

float4 PixelShaderFunction(float2 texCoord : TEXCOORD0) : COLOR0
{
    float4 color = tex2D(TextureSampler, texCoord);
    color.a *= Alpha;
    return color;
}

technique Sprite
{
    pass Pass1
    {
        VertexShader = compile vs_2_0 VertexShaderFunction();
        PixelShader = compile ps_2_0 PixelShaderFunction();
    }
}
